using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The trader: knows while the player stands in its trigger, and on closing returns what still
/// lies in its cells to the player's inventory.
/// Scene: traderCells — the trader's item cells (TriggerDropTrader), each with its count text as a
/// child.
/// </summary>
public class TraderCenterExchange : MonoBehaviour
{
    [Header("Ячейки торговца")]
    [SerializeField] private TriggerDropTrader[] traderCells;

    // Игрок у торговца (статично: Keyboard спрашивает без ссылки на объект)
    private static bool isTriggerEnter;

    public static bool GetIsTriggerEnter()
    {
        return isTriggerEnter;
    }

    private void Awake()
    {
        isTriggerEnter = false;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
            isTriggerEnter = true;
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
            isTriggerEnter = false;
    }

    /// <summary>
    /// Each cell still holding a player's item (placed: 1, or swapped in: -1) gives it back through
    /// the cell's own InventoryEnchangeOff. A cell whose item finds no room keeps it. Time runs
    /// again, as the trader's window is closed.
    /// </summary>
    public void TraderExit()
    {
        foreach (TriggerDropTrader cell in traderCells)
        {
            int isChange = cell.GetIsChangeTrader();
            if (isChange != 1 && isChange != -1)
                continue;

            Sprite sprite = cell.GetComponent<Image>().sprite;
            // Количество — в надписи ячейки; не число — один предмет
            int count = 1;
            TextMeshProUGUI textCell = cell.GetComponentInChildren<TextMeshProUGUI>(true);
            if (textCell != null && int.TryParse(textCell.text, out int parsed))
                count = parsed;

            cell.InventoryEnchangeOff(0, count, sprite.name);
        }
        Time.timeScale = 1;
    }
}
