using UnityEngine;

/// <summary>
/// Scene-wide holder of spell effect prefabs and the aura canvas, and the stacking layout of auras.
/// </summary>
public class MagicActivateAssets : MonoBehaviour
{
    public static MagicActivateAssets Instance { get; private set; } // инициализация

    [SerializeField] public Transform pfMagicActivateRight; // при заклинании
    [SerializeField] public Transform pfMagicActivateLeft; // при заклинании
    [SerializeField] public Transform pfMagicActivateUp; // при заклинании
    [SerializeField] public Transform pfMagicActivateDown; // при заклинании

    [SerializeField] public Transform CanvasAura; // канвас аура
    [SerializeField] public Transform pfMagicActivate; // при заклинании
    [SerializeField] public Transform pfMagicAuraActivate; // при заклинании
    [SerializeField] public Transform pfMagicActivateMeteor; // при заклинании
    [SerializeField] public Transform pfMagicAuraEffect; // при заклинании


    private void Awake()
    {
        Instance = this;
    }


    // МНОЖЕСТВЕННЫЕ АУРЫ ( под одну ауру ) \\

    public void InitDataAuraMultiple(ref Transform objTransform, Color color, int? number = null) // получение данных для позиционирования ауры
    {
        // Without an explicit index the newest child is used: with 3 children the index is 2.
        int numberAura = CanvasAura.childCount - 1; // количество аур в игроке

        if (number == null)
        {
            Debug.Log("Кол-во аур у игрока = " + CanvasAura.childCount);
            if (CanvasAura.childCount <= 0)
            {
                Debug.LogWarning("Неправильно проинициализирована аура!");
                return; // чтоб не переходила на другие else-ы
            }
        }
        else
        {
            numberAura = number.Value;
        }

        // Each stacked aura sits a bit higher and is larger: index 2 gives height 0.015, width
        // 1.45, Y size 1.1.
        float aura_height = 0.005f + 0.005f * numberAura; // разница по высоте
        float aura_width = 1.15f + 0.15f * numberAura; // разница по ширине
        float aura_Yheight = 1f + 0.05f * numberAura; // разница по высоте

        objTransform.localPosition = new Vector3(0, aura_height); // это будет позиционировать ауру у игрока                                 

        var spriteRender = objTransform.GetComponent<SpriteRenderer>(); // отображение фигуры

        if (spriteRender != null)
        {
            // The size takes effect only when the SpriteRenderer draw mode is sliced or tiled.
            spriteRender.size = new Vector2(aura_width, aura_Yheight); // фигура
            spriteRender.color = color;
        }
    }

    public void UpdateAuras() // обновление аур
    {
        // активные магии
        GameObject[] objsActiveMagic = GameObject.FindGameObjectsWithTag("SpellActivate");

        if (objsActiveMagic != null)
        {
            // Index follows the order FindGameObjectsWithTag returns, so stack positions can
            // change between calls.
            int j = -1;

            foreach (GameObject objMagic in objsActiveMagic)
            {
                // обновление
                j++;

                Transform objTransform = objMagic.GetComponent<Transform>();

                if (objTransform == null)
                    continue;

                SpriteRenderer spriteRenderer = objMagic.GetComponent<SpriteRenderer>(); // спрайт ауры

                if (spriteRenderer == null)
                    continue;

                // The aura keeps its own color; only position and size are recalculated.
                InitDataAuraMultiple(ref objTransform, spriteRenderer.color, j);
            }
        }
    }
}
