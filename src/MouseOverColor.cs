/*
 * Tints this object's text a fixed light blue while the pointer is over it, and back to white when
 * it leaves.
 */
using TMPro;
using UnityEngine;

public class MouseOverColor : MonoBehaviour
{
    
    TextMeshProUGUI text;

    private void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    public void OnMouseEnter()
    {
        text.color = new Color32(78, 181, 243, 255);
    }

    public void OnMouseExit()
    {
        text.color = Color.white;
    }

}
