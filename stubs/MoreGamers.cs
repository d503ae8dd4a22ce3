// Stand-in for the MoreGamers banner service (an ad service is not rebuilt): a banner request
// hands back a blank texture of the size asked and the click address held in clickURL.
using System;
using UnityEngine;
using MG.Events;

public class MoreGamers
{
    public static MoreGamers Instance { get { return MG.Utils.Singleton<MoreGamers>.Instance; } }
    public static event EventHandler<EventBannerArgs> OnBannerReceived;
    public static event EventHandler OnBannerFailedToLoad;

    public string clickURL = "http://localhost/banner";

    public void banner(MG.Enums.BannerSize size)
    {
        Texture2D image = size == MG.Enums.BannerSize.SIZE_320x50 ? new Texture2D(320, 50) : new Texture2D(468, 60);
        if (OnBannerReceived != null) OnBannerReceived(this, new EventBannerArgs { ClickURL = clickURL, Image = image });
    }
}

namespace MG
{
    // The scripts reach these through "using MG;", so they are classes that hold the types.
    public static class Utils
    {
        public class Singleton<T> where T : new()
        {
            static T instance;
            public static T Instance { get { if (instance == null) instance = new T(); return instance; } }
        }
    }

    public static class Enums
    {
        public enum BannerSize { SIZE_320x50, Standard }
    }
}

namespace MG.Events
{
    public class EventBannerArgs : EventArgs
    {
        public string ClickURL;
        public Texture2D Image;
    }
}
