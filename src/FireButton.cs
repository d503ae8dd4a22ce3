/*
 * Mirrors a public visibility flag onto this object's Image and Button every frame, and calls Fire
 * on MissileTargetLock.current when clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FireButton : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static FireButton main;
    private Image img;
    private Button btn;
    public bool visible = true;

    private void Awake()
    {
        main = this;
        img = GetComponent<Image>();
        btn = GetComponent<Button>();
    }

    private void Update()
    {
        img.enabled = visible;
        btn.interactable = visible;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MissileTargetLock.current.Fire();
    }
}
