using UnityEngine;

/// <summary>
/// Routes the game's keyboard and mouse shortcuts every frame. Each return ends the frame's input
/// early, so the order of the checks decides which keys still work.
/// </summary>
public class Keyboard : MonoBehaviour
{

    public Menu menu;
    public GameObject inventory;
    public Canvas canvasEnterTrader;
    public TraderCenterExchange traderCenterExchange;
    public InventoryPlayer inv;
    public PlayerController player;
    public ZoneItem zoneItemPlayer;
    public Canvas miniMap;

    [SerializeField]
    private GameObject toolTipPanelSkills;

    private int NUMBER_DISABLE_ATTACK = 8; //Layer

    private void Update()
    {

        // No input is handled while a level-up is in progress.
        if (player.isLevelUp) return; //Управление, только если левелап закончен

        //Принажатии ЛКМ - удар
        if (Input.GetMouseButtonDown(0))
        {
            if (inventory.activeSelf) return; //Проверка, активен ли инвентарь

            //Если нажали на шмот, то запретить удар
            int mask = 1 << NUMBER_DISABLE_ATTACK;
            // A ray cast at the cursor against layer 8 finds clickable item objects. If one is
            // under the cursor, the click must not also swing the sword.
            if (Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity, mask).collider != null)
                return;

            player.Attack();
        }

        //Если нашли торговца
        if (TraderCenterExchange.GetIsTriggerEnter())
        {
            //"G" - включает и выключает возможные действия с торговцем и открывает или закрывает инвентарь
            if (Input.GetKeyDown(KeyCode.G))
            {
                //stoptime
                Time.timeScale = 0;
                canvasEnterTrader.gameObject.SetActive(!canvasEnterTrader.gameObject.activeSelf);
                //Управление инвентарем
                inventory.SetActive(!inventory.activeSelf);
                //Если не активна, то возвращаем стоимость, которая была опущена при выборе
                if (!canvasEnterTrader.gameObject.activeSelf)
                    traderCenterExchange.TraderExit();

                inv.InventoryUpdateVisual();
            }
            return;
        }

        //Если нажали на Esc - запускается меню
        if (Input.GetKeyDown(KeyCode.Escape) && Time.timeScale != 0)
        {
            menu.MenuClick();
        }

        //"F" - взять вещь с земли
        if (zoneItemPlayer.isItemWorldEnter())
        {
            if (Input.GetKeyDown(KeyCode.F))
            {
                ItemWorld itemWorld = zoneItemPlayer.GetItemWorld();
                ItemInfo itemInfo = itemWorld.GetItem();
                int count;
                // The item's label holds the coin count. Any label that does not parse counts as
                // one item.
                if(!int.TryParse(itemWorld.GetText(), out count)) //Количество монет
                    count = 1;
                
                if (!inv.AddInventoryItemFreeSlot(itemInfo, count)) //Если не хватает места, то выводится сообщение на экран
                    Debug.Log("Не хватает места!!!");
                else
                    itemWorld.DestroySelf();
            }
            // While the player stands in an item's zone, the chest, quit and minimap keys are
            // ignored.
            return;
        }    

        //"I" - Открывается сундук
        if (Input.GetKeyDown(KeyCode.I) && inv.backGroundChest.activeSelf == true)
        {
            toolTipPanelSkills.SetActive(false);
            // If IDLIST is past the end of the chest list, the key does nothing.
            if (inv.IDLIST >= inv.allItemInventoryList.Length)
                return;
            inv.allItemInventoryList[inv.IDLIST].Filling(inv.maxCount);
            // Opening the chest fills it and pauses the game. If the inventory was already open,
            // this press closes it instead: the game resumes and the chest is reduced by
            // maxCountPlayer.
            Time.timeScale = 0;
            if (inventory.activeSelf)
            {
                inv.UpdateInventory();
                Time.timeScale = 1;
                inv.allItemInventoryList[inv.IDLIST].Remove(inv.maxCountPlayer);
            }
            TabsSkills.CanvasRequest = -1;

            inv.InventoryUpdateVisual();
            inventory.SetActive(!inventory.activeSelf);
        }

        //"F12" - Закрыть игру
        if (Input.GetKeyDown(KeyCode.F12))
        {
            Application.Quit();
        }

        //М - МиниКарта
        if (Input.GetKeyDown(KeyCode.M))
        {
            miniMap.gameObject.SetActive(!miniMap.gameObject.activeSelf);
        }
    }

    //Открыть или закрыть инвентарь: открытый останавливает время
    public void MouseOnInventory(bool active)
    {
        //Закрытие, как и "I", возвращает ячейки игрока из сундука
        if (!active)
        {
            inv.UpdateInventory();
            inv.allItemInventoryList[inv.IDLIST].Remove(inv.maxCountPlayer);
        }
        inventory.SetActive(active);
        Time.timeScale = active ? 0 : 1;
        inv.InventoryUpdateVisual();
    }

}
