/*
 * Keeps three spell buttons in step with PlayerSpell.Slot1–3, spends mana when a slot is used, and
 * shows a countdown overlay named "Callback" on the button. The overlay's text holds the remaining
 * seconds as state: UpdateMagicRollback parses it, lowers it and clears it at zero, and the
 * per-second coroutine stops once the text is empty. Non-boss spells activate directly and start
 * that coroutine. Boss spells go to gameKeyboards.SpellActivateBonus and count down only when
 * UpdateCallbackTime is called. InitMagicSlot must run before the parameterless UpdateCallbackTime
 * or isEnabledButtonMagic use the lists.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MagicSlot : MonoBehaviour
{
	[Header("Объект: слота маны 1")]
	[Header("При нажатие галочки включен режим отката для босса")]
	[SerializeField] private GameObject buttonSlot1;

	[Header("Объект: слота маны 2")]
	[Header("При нажатие галочки включен режим отката для босса")]
	[SerializeField] private GameObject buttonSlot2;

	[Header("Объект: слота маны 3")]
	[Header("При нажатие галочки включен режим отката для босса")]
	[SerializeField] private GameObject buttonSlot3;

	[SerializeField] private GameKeyboards gameKeyboards;

	private List<GameObject> listSlotButton = new();
	private List<Assets.Characters.Player.Magic.Spells> listSlotSpells = new();
	/// <summary>
	/// Build index where non-boss spell buttons are enabled; in every other scene only boss spells
	/// are.
	/// </summary>
	private int IndexGameScene = 1;

	/// <summary>
	/// Set in Awake, so the last MagicSlot to wake wins.
	/// </summary>
	public static MagicSlot Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		InitMagicSlot();
		UpdateSlotAll();
	}

	/// <summary>
	/// The lists are filled only while empty, so later calls keep the spells read the first time;
	/// index i of each list belongs to the same slot.
	/// </summary>
	public void InitMagicSlot()
	{
		if(listSlotButton.Count == 0)
		{
			listSlotButton.Add(buttonSlot1);
			listSlotButton.Add(buttonSlot2);
			listSlotButton.Add(buttonSlot3);
		}

		if(listSlotSpells.Count == 0)
		{
			listSlotSpells.Add(PlayerSpell.Slot1);
			listSlotSpells.Add(PlayerSpell.Slot2);
			listSlotSpells.Add(PlayerSpell.Slot3);
		}
	}

	public void UpdateSlot(int slot, Assets.Characters.Player.Magic.Spells spell)
	{
		GameObject button = null;
		switch (slot)
		{
			case 1:
				button = buttonSlot1;
				break;
			case 2:        
				button = buttonSlot2; 
				break;
			case 3:
				button = buttonSlot3; 
				break;
			default:  
				return;
		}

		// A null spell hides the button, so past the activeSelf check the spell is non-null.
		button.SetActive(spell != null);

		if (button.activeSelf)
		{
			button.GetComponent<Image>().sprite = spell.AttributeSpell.Icon;

			// Example: a boss spell in scene 1 gets its Button disabled, and a non-boss spell
			// there stays enabled.
			if (SceneManager.GetActiveScene().buildIndex == IndexGameScene)
			{
				button.GetComponent<Button>().enabled = !spell.AttributeSpell.IsBoss;
			}
			else
			{
				button.GetComponent<Button>().enabled = spell.AttributeSpell.IsBoss;
			}			
		}
	}

	private void UpdateSlotAll()
	{
		UpdateSlot(1, PlayerSpell.Slot1);
		UpdateSlot(2, PlayerSpell.Slot2);
		UpdateSlot(3, PlayerSpell.Slot3);
	}

	public void MagicSlot1()
	{
		var spell = PlayerSpell.Slot1;
		// IsUseMagic already deducts mana, so everything after this line runs only once the cost
		// is paid.
		if (!IsUseMagic(spell))
			return;

		if (!spell.AttributeSpell.IsBoss)
		{
			spell.Activate();
		}
		else
		{
			// InitMagic takes a zero-based slot (0–2), while UpdateSlot uses 1–3.
			InitMagic(spell, 0);
		}

		CallbackMagic(buttonSlot1, true, spell);

		if (!spell.AttributeSpell.IsBoss)
		{
			StartCoroutine(UpdateTimeSecond(buttonSlot1, spell));
		}
	}

	public void MagicSlot2()
	{
		var spell = PlayerSpell.Slot2;
		if (!IsUseMagic(spell))
			return;

		if (!spell.AttributeSpell.IsBoss)
		{			
			spell.Activate();
		} else
		{
			InitMagic(spell, 1);
		}

		CallbackMagic(buttonSlot2, true, spell);

		if (!spell.AttributeSpell.IsBoss)
		{
			StartCoroutine(UpdateTimeSecond(buttonSlot2, spell));
		}
	}

	public void MagicSlot3()
	{
		Assets.Characters.Player.Magic.Spells spell = PlayerSpell.Slot3;
		if (!IsUseMagic(spell))
			return;

		if (!spell.AttributeSpell.IsBoss)
		{
			spell.Activate();
		}
		else
		{
			InitMagic(spell, 2);
		}

		CallbackMagic(buttonSlot3, true, spell);

		if (!spell.AttributeSpell.IsBoss)
		{
			StartCoroutine(UpdateTimeSecond(buttonSlot3, spell));
		}
	}

	/// <summary>
	/// WaitForSeconds runs on scaled time, so the countdown stops while Time.timeScale is 0. With
	/// Rollback 3 the text goes 3, 2, 1, 0; at 0 CallbackMagic empties it and the loop ends.
	/// </summary>
	private IEnumerator UpdateTimeSecond(GameObject button, Assets.Characters.Player.Magic.Spells spell)
	{
		do
		{
			yield return new WaitForSeconds(1);
			UpdateCallbackTime(button, spell);
		} while (button.transform.Find("Callback").Find("Text").GetComponent<TextMeshProUGUI>().text != string.Empty);
	}

	/// <summary>
	/// With isCallback true, the button is locked and the overlay shows at full fill with the
	/// button's icon and the Rollback seconds; with false, the button unlocks, the overlay hides
	/// and the text empties.
	/// </summary>
	private void CallbackMagic(GameObject button, bool isCallback, Assets.Characters.Player.Magic.Spells spell = null)
	{
		button.GetComponent<Button>().interactable = !isCallback;
		var colBack = button.transform.Find("Callback");
		colBack.gameObject.SetActive(isCallback);
		colBack.GetComponent<Image>().fillAmount = 1;
		colBack.GetComponent<Image>().sprite = button.GetComponent<Image>().sprite;
		colBack.Find("Text").GetComponent<TextMeshProUGUI>().text = spell == null ? string.Empty : spell.AttributeSpell.Rollback.ToString();
	}

	public void UpdateCallbackTime()
	{
		int index = 0;
		foreach (var button in listSlotButton)
		{
			var spell = listSlotSpells[index++];
			UpdateMagicRollback(button, spell);
		}
	}

	public void UpdateCallbackTime(GameObject buttonSlot, Assets.Characters.Player.Magic.Spells spell)
	{
		UpdateMagicRollback(buttonSlot, spell);
	}

	private void UpdateMagicRollback(GameObject buttonSlot, Assets.Characters.Player.Magic.Spells spell)
	{
		var colBack = buttonSlot.transform.Find("Callback");
		if (colBack == null)
		{
			Debug.Log(" var colBack = buttonSlot.transform.Find(\"Callback\"); вернул null");
			return;
		}

		if (colBack.gameObject.activeSelf)
		{
            // Получаем компонент TextMeshProUGUI из найденного объекта.
            TextMeshProUGUI textMeshPro = colBack.Find("Text").GetComponent<TextMeshProUGUI>();

			// Пробуем преобразовать текст в целое число.
			if (int.TryParse(textMeshPro.text, out int value))
			{
                value--;
                // Fill is remaining / Rollback, e.g. 3 of 4 gives 0.75.
                colBack.GetComponent<Image>().fillAmount = (value * 1f) / spell.AttributeSpell.Rollback;
				textMeshPro.text = value.ToString();
				// At zero the overlay closes and the button is usable again; text that is not an
				// integer is left untouched.
				if (value == 0)
				{
					CallbackMagic(buttonSlot, false, null);
				}
			}
		}		
	}

	/// <summary>
	/// Both checks and spends: with 10 mana and a cost of 4, this returns true and leaves 6.
	/// </summary>
	private bool IsUseMagic(Assets.Characters.Player.Magic.Spells spells)
    {
		if(PlayerCharacter.Mana < spells.AttributeSpell.RequirementMana)
			return false;
		
        PlayerCharacter.Mana -= spells.AttributeSpell.RequirementMana;
					
		return true;
	}

	private bool InitMagic(Assets.Characters.Player.Magic.Spells spells, int slot)
    {
        return gameKeyboards.SpellActivateBonus(spells, true, slot);
    }

	/// <summary>
	/// Slots still counting down stay locked whatever isAttackPlayer says; a button without
	/// "Callback" stops the loop, leaving the buttons after it unchanged.
	/// </summary>
	public void isEnabledButtonMagic(bool isAttackPlayer)
    {
        foreach (var button in listSlotButton)
        {
			if (button.transform.Find("Callback") == null)
			{
				Debug.Log("Callback не найден");
				return;
			}

			if (button.transform.Find("Callback").gameObject.activeSelf)
			{
				button.GetComponent<Button>().interactable = false;
			}
			else
			{
				button.GetComponent<Button>().interactable = isAttackPlayer;
			}
		}
    }
}
