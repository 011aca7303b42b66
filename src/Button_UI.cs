using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns a click on any UI object into a call of ClickFunc.
/// </summary>
public class Button_UI : MonoBehaviour, IPointerClickHandler
{
    // Что вызывать при нажатии
    public Action ClickFunc;

    public void OnPointerClick(PointerEventData eventData)
    {
        ClickFunc?.Invoke();
    }
}
