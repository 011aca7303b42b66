using UnityEngine;

/// <summary>
/// One hint above its object, made from ToolTipAssets' pfUpToolTip. It stays while ToolTipOpen keeps
/// being called and goes that many seconds (scaled time) after the last call, so it just stays
/// while the game is paused.
/// </summary>
public class UpToolTip : MonoBehaviour
{
    [Header("Смещение подсказки над объектом")]
    [SerializeField] private Vector3 offset = new Vector3(0f, 0.5f, 0f);

    private Transform toolTip;
    private float timeLeft;

    public void ToolTipOpen(float seconds)
    {
        timeLeft = seconds;
        // Уже показана — только продлеваем
        if (toolTip != null)
            return;

        toolTip = Instantiate(ToolTipAssets.Instance.pfUpToolTip, transform.position + offset, Quaternion.identity, transform);
    }

    private void Update()
    {
        if (toolTip == null)
            return;

        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            Destroy(toolTip.gameObject);
            toolTip = null;
        }
    }
}
