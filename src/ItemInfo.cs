/*
 * Describes one item as a read-only asset: its id, name, sprite, stack limit, price, exchange
 * tier, info text, and an effect kind with a strength. All values come from the inspector.
 * GetTextDescription combines the effect kind and the strength into a player-facing Russian
 * sentence.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ItemInfo", menuName = "GamePlay/New ItemInfo")]
public class ItemInfo : ScriptableObject
{
    
    /// <summary>
    /// The explicit values keep the saved integers stable if members are reordered.
    /// </summary>
    public enum Exchange 
    {
        None = 0,
        One = 1,
        Two = 2,
        Tree = 3
    }

    /// <summary>
    /// None is 0, the default for a new asset, and it makes GetTextDescription return an empty
    /// string.
    /// </summary>
    public enum TypeHelps
    {
        None = 0,
        Mana = 1,
        ManaProc = 2,
        Health = 3,
        HealthProc = 4,
        Sword = 5,
        Shield = 6
    }


    [SerializeField] private int id;
    [SerializeField] private string nameItem;
    [SerializeField] private Sprite img;
    [SerializeField] private int maxCountObject;

    /// <summary>
    /// Цена в култа
    /// </summary>
    [SerializeField] private int priceKulta;

    [SerializeField] private Exchange listExchange;

    [SerializeField] private string info;

    [SerializeField] private TypeHelps typeHelp;
    /// <summary>
    /// The strength of the effect. Whether it is a flat amount or a percentage depends on typeHelp.
    /// </summary>
    [SerializeField] private int help;

    public int Id => id;
    public string Name =>  nameItem;
    public Sprite Img => img;
    public int MaxCountObject => maxCountObject;
    public int PriceKulta => priceKulta;
    public Exchange ListExchange => listExchange;
    public string Info => info;
    public TypeHelps TypeHelp => typeHelp; 
    public int Help => help;  

    public string GetTextDescription()
    {
        // For example, HealthProc with Help 25 gives "Восстанавливает 25% здоровья", and Sword
        // with 5 gives "Прибавляет 5 пунктов атаки". None, or any value outside the listed cases,
        // gives string.Empty.
        return TypeHelp switch
        {
            TypeHelps.Health => string.Format("Восстанавливает {0} пунктов здоровья", Help),
            TypeHelps.HealthProc => string.Format("Восстанавливает {0}% здоровья", Help),
            TypeHelps.Mana => string.Format("Восстанавливает {0} маны", Help),
            TypeHelps.ManaProc => string.Format("Восстанавливает {0}% маны", Help),
            TypeHelps.Sword => string.Format("Прибавляет {0} пунктов атаки", Help),
            TypeHelps.Shield => string.Format("Прибавляет {0}% защиты", Help),
            _ => string.Empty

        };
    }
}
