/*
 * An icon and a multi-line description for one spell effect, referenced from
 * AttributeSpell.InfoSpellHelp; both values can be changed at runtime.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "Spell", menuName = "Spell/InfoMagic")]
public class InfoSpell : ScriptableObject
{
    
    [Header("Иконка эффекта")]
    [SerializeField] private Sprite icon;
    [Multiline]
    [Header("Описание")]
    [SerializeField] private string description;


    public Sprite Icon  { get => icon; set => icon = value; }
    public string Description { get => description; set => description = value; }
}
