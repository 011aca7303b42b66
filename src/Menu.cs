/*
 * Toggles a pause menu and writes the game's save data. MenuClick flips between paused and running
 * through SetPause, which keeps the menu object, the time scale and the static GameIsPaused flag
 * in step. Save and QuitScene both run SaveMore first, which serializes player position, enemies,
 * equipment, inventory and chests in turn, and then they unpause.
 */
using Assets.BinarySerializer.ModelsSave;
using Assets.Characters.Player;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{

    /// <summary>
    /// Static, so the flag keeps its value across scene loads; only SetPause changes it.
    /// </summary>
    public static bool GameIsPaused = false;
    public GameObject pauseMenuUI; //Само меню

    private DataPlayerSerializer dataPlayerSerializer;

    //Инициализация нажатия кнопки
    public void MenuClick()
    {
        if (GameIsPaused)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }

    //Продолжить игру
    void Resume()
    {
        SetPause(false);
    }

    //Остановить игру
    void Pause()
    {
        SetPause(true);
    }

    private void SetPause(bool isPaused)
    {
        pauseMenuUI.SetActive(isPaused);
        // A time scale of 0 freezes scaled time while the menu is up, and 1 restores normal speed.
        Time.timeScale = isPaused ? 0 : 1;
        GameIsPaused = isPaused;
    }

    //Сохранение
    public void Save()
    {
        SaveMore();
        SetPause(false);
    }

    //Выйти до главного меню
    public void QuitScene()
    {
        SaveMore();
        // Unpausing before the load matters, since the time scale and the static flag would
        // otherwise carry paused values into scene 0.
        Resume();
        SceneManager.LoadScene(0);
    }

    private void SaveMore()
    {
        //Информация о позиции игрока
        dataPlayerSerializer = new DataPlayerSerializer();
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        dataPlayerSerializer.InitPositionPlayer(player.transform.position.x, player.transform.position.y, player.transform.position.z);
        dataPlayerSerializer.SaveChanges();

        BinarySerializer.SerializePlayer(dataPlayerSerializer);

        //Информация о мобах
        EnemyInfo[] enemyInfos = Resources.LoadAll<EnemyInfo>("Enemies/Enemies_all");
        // Enemy state is built from every EnemyInfo asset under the Resources folder
        // Enemies/Enemies_all.
        DataEnemySerialized dataEnemySerialized = new DataEnemySerialized();
        dataEnemySerialized.SaveChanges(enemyInfos);
        BinarySerializer.SerializeEnemy(dataEnemySerialized);

        //Информация об экупировке
        DataPlayerEquipmentSerialized dataPlayerEquipmentSerialized = new DataPlayerEquipmentSerialized();
        dataPlayerEquipmentSerialized.Save();
        BinarySerializer.SerializePlayerEquipment(dataPlayerEquipmentSerialized);

        //Инвентарь
        DataInventorySerialized dataInventorySerialized = new DataInventorySerialized();
        Inventory inventory = Resources.Load<Inventory>("Inventory/Inventory");
        dataInventorySerialized.Save(inventory);
        BinarySerializer.SerializePlayerInventory(dataInventorySerialized);

        //Сундуки
        DataChestSerialized dataChestSerialized = new DataChestSerialized();
        dataChestSerialized.Save();
        BinarySerializer.SerializeChestList(dataChestSerialized);
    }

}
