/*
 * Opens and closes a chest inventory panel through an Animator while the player stands in the
 * chest's trigger. Awake rebuilds each chest item list asset from the saved chest data, and the
 * trigger callbacks record the tag of the collider inside. While that tag is "Player", Update
 * shows the tooltip, and pressing E sets the animator's Chest value and freezes game time.
 * OpenChestInventory and CloseChestInventory then show or hide the panel, and closing also
 * restores time.
 */
using UnityEngine;
using Assets.Characters.Enemy;
using Assets.BinarySerializer.ModelsSave;
using System.Linq;
using System.Collections.Generic;
using Assets;

public class IntChest : MonoBehaviour
{
    #region Взаимодействия
    //Сама анимация
    private Animator animator;

    [Header("Объект: Инвентарь ")]
    public GameObject Inventory;

    //Открытие закрытие сундука
    bool isFirstPress = true;

    //Таг взаимодействия
    private string colliderTag;

    #endregion

    private void Awake()
    {
        //Скрипты инвентаря и итемов
        ItemInventoryList[] itemInventoryList = Resources.LoadAll<ItemInventoryList>("Item/ItemInventory");
        DataChestSerialized dataChest = BinarySerializer.DeserializeChestList();

        ItemInfo[] itemInfoslist = Resources.LoadAll<ItemInfo>("Item");
        foreach (ItemInventoryList chestList in itemInventoryList)
        {
            foreach (DataListSerialized list in dataChest.lists)
            {
                // Lists are paired by IDLIST and saved Id. An asset with no saved list keeps its
                // current items, and a saved list with no matching asset is ignored.
                if (chestList.IDLIST == list.Id)
                {
                    List<ItemInventoryInfo> itemInventoryInfos = new List<ItemInventoryInfo>();
                    foreach (DataItemInfoSerialized item in list.items)
                    {
                        // First throws if a saved ItemInfoId matches no loaded item.
                        ItemInventoryInfo modelItemInventoryInfo = new ItemInventoryInfo
                        {
                            IdInventory = item.Id,
                            Count = item.Count,
                            ItemObject = itemInfoslist.First(x => x.Id == item.ItemInfoId),
                        };
                        itemInventoryInfos.Add(modelItemInventoryInfo);
                    }
                    chestList.ItemInventoryLists = itemInventoryInfos;
                }
            }

        }

    }

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Only the latest collider's tag is kept, and any exit clears it.
        colliderTag = col.tag; // Узнает текущий тег, что бы можно было использовать механику сундука

    }

    private void OnTriggerExit2D(Collider2D col)
    {
        colliderTag = null; // сбрасывает тег
    }

    void Update()
    {

        //Если таг игрока
        if (colliderTag == "Player")
        {
            GetComponent<UpToolTip>().ToolTipOpen(1f);
            //Нажатие на клавишу
            if (Input.GetKeyDown(KeyCode.E))
            {
                TabsSkills.CanvasRequest = -1;

                //Если одно
                if (isFirstPress)
                {
                    //Взаимодействие
                    animator.SetInteger("Chest", 1);
                    // The first E press sends 1, and later presses send 3 until
                    // CloseChestInventory resets isFirstPress.
                    isFirstPress = false;
                }
                else //Иначе двойное
                {
                    animator.SetInteger("Chest", 3);

                }
                //Аниматор работает независимо от остановки времени
                animator.updateMode = AnimatorUpdateMode.UnscaledTime;
                //Стоп время
                Time.timeScale = 0;
            }


        }


    }

    /// <summary>
    /// Для открытия инвентаря - через анимацию
    /// </summary>
    public void OpenChestInventory()
    {
        animator.updateMode = AnimatorUpdateMode.Normal;
        animator.SetInteger("Chest", 2);
        Inventory.SetActive(true);
    }

    /// <summary>
    /// Для закрытия инвентаря - через анимацию
    /// </summary>
    public void CloseChestInventory()
    {
        animator.SetInteger("Chest", 0);
        Inventory.SetActive(false);
        // This restores the normal time that the E press stopped.
        Time.timeScale = 1;
        isFirstPress = true;
    }


}
