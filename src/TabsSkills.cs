using UnityEngine;

/// <summary>
/// Carries out the screens' requests on the skills and equipment canvases: 1 opens skills, 2 opens
/// equipment (each closing the other), -1 closes both. A request is done once and reset to 0.
/// Scene: canvasSkills, canvasEquipment; this object must stay active.
/// </summary>
public class TabsSkills : MonoBehaviour
{
    public static int CanvasRequest;

    [Header("Полотно навыков")]
    [SerializeField] private Canvas canvasSkills;
    [Header("Полотно оборудования")]
    [SerializeField] private Canvas canvasEquipment;

    private void Update()
    {
        switch (CanvasRequest)
        {
            case 1:
                canvasSkills.gameObject.SetActive(true);
                canvasEquipment.gameObject.SetActive(false);
                break;
            case 2:
                canvasEquipment.gameObject.SetActive(true);
                canvasSkills.gameObject.SetActive(false);
                break;
            case -1:
                canvasSkills.gameObject.SetActive(false);
                canvasEquipment.gameObject.SetActive(false);
                break;
            default:
                return;
        }
        CanvasRequest = 0;
    }
}
