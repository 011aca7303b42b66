/*
 * Saves the player's current position through DataPlayerSerializer and BinarySerializer, keeps the
 * battle enemy object alive across scene loads, resumes scaled time and shows the assigned canvas.
 */
using UnityEngine;

public class DataHolder : MonoBehaviour
{
    [SerializeField] private Canvas canvas;
    public void AttackMonster()
    {
        var playerDataSerializer = new Assets.Characters.Player.DataPlayerSerializer();
        var playerGameObject = GameObject.FindGameObjectWithTag("Player");
        playerDataSerializer.InitPositionPlayer(playerGameObject.transform.position.x,
            playerGameObject.transform.position.y, playerGameObject.transform.position.z);
        playerDataSerializer.SaveChanges();
        BinarySerializer.SerializePlayer(playerDataSerializer);
        // TriggerEnemy.enemyButtle is assigned only in TriggerEnemy's collision handler, so that
        // contact has to come first.
        DontDestroyOnLoad(TriggerEnemy.enemyButtle.Obj);
        Time.timeScale = 1;

        canvas.gameObject.SetActive(true);
    }
}
