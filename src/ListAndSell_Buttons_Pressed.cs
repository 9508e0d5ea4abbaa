/*
 * Handles presses and releases on the list-and-sell screen's tabs, filters, buttons and list rows,
 * choosing what to do by the name of the object this script sits on. Each event looks up the
 * manager and the player by object name, plays a button sound through the player's sound manager
 * and passes the action to the manager. Tabs and filters act on press; back, sell and the material
 * count act on release; list rows are selected only on a release that follows no drag.
 */
using UnityEngine;
using GARNOREN.MotM;

public class ListAndSell_Buttons_Pressed : MonoBehaviour
{
    /// <summary>
    /// Set by OnDrag and reset on the next press, so it only covers the drag within the current
    /// press.
    /// </summary>
    bool isDragged = false;

    public Ingredient ingredient;

    public EquipmentStatus status;
    public Equipment equipment;
    public string equipmentID = string.Empty;
    // Audio
    Player player;

    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Marks that the pointer moved while held, so the next release does not select a list row.
    /// </summary>
    void OnDrag()
    {
        isDragged = true;
    }

    void OnPress(bool pressed)
    {
        // Both lookups run on every event, and the manager and player must exist in the scene
        // under exactly these names.
        ListAndSell_Manager lasManager = GameObject.Find("ListAndSell_Manager").GetComponent<ListAndSell_Manager>();
        player = GameObject.Find("Player").GetComponent<Player>();

        if (pressed)
        {
            // Tabs map to indices 0 to 3 in mask, weapon, shield and material order. Filters 1 to
            // 4 map to 0 to 3 the same way.
            if (transform.name == "Sprite_MaskTab")
            {
                lasManager.SetSelectedTab(0);
            }
            else if (transform.name == "Sprite_WeaponTab")
            {
                lasManager.SetSelectedTab(1);
            }
            else if (transform.name == "Sprite_ShieldTab")
            {
                lasManager.SetSelectedTab(2);
            }
            else if (transform.name == "Sprite_MaterialTab")
            {
                lasManager.SetSelectedTab(3);
            }
            else if (transform.name == "Sprite_MinusBar")
            {
                // On press the bar only shows its pressed sprite. The release hides it and changes
                // the count, so each press and release pair changes the count once.
                transform.FindChild("Sprite_Minus").FindChild("Sprite_Pressed").gameObject.SetActive(true);
            }
            else if (transform.name == "Sprite_PlusBar")
            {
                transform.FindChild("Sprite_Plus").FindChild("Sprite_Pressed").gameObject.SetActive(true);
            }
            else if (transform.name == "Sprite_Filter_1")
            {
                player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");

                lasManager.SetSellFilters(0);
            }
            else if (transform.name == "Sprite_Filter_2")
            {
                player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");

                lasManager.SetSellFilters(1);
            }
            else if (transform.name == "Sprite_Filter_3")
            {
                player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");

                lasManager.SetSellFilters(2);
            }
            else if (transform.name == "Sprite_Filter_4")
            {
                player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");

                lasManager.SetSellFilters(3);
            }
        }

        if (!pressed)
        {
            if (transform.name == "BackToHomeMenu")
            {
				player.GetSoundManager ().PlaySound ("Sound/Sfx/SE_47_BackBtn.akb");
                lasManager.DisableListAndSellPanel();
            }

            else if (transform.name == "Sprite_Sell_Button")
            {
                player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
                lasManager.EnablePressedSprite(transform, false);

                lasManager.SellSelectedEquipments();
            }
			else if (transform.name == "Sprite_MinusBar")
			{
				player.GetSoundManager ().PlaySound ("Sound/Sfx/SE_46_FrwdBtn.akb");
				transform.FindChild ("Sprite_Minus").FindChild ("Sprite_Pressed").gameObject.SetActive (false);
				lasManager.DecreaseSellMaterialCount ();
			}
			else if (transform.name == "Sprite_PlusBar")
			{
				player.GetSoundManager ().PlaySound ("Sound/Sfx/SE_46_FrwdBtn.akb");
				transform.FindChild ("Sprite_Plus").FindChild ("Sprite_Pressed").gameObject.SetActive (false);
				lasManager.IncreaseSellMaterialCount ();
			}
        }

        if (!pressed && !isDragged)
        {
			// The "(Clone)" suffix is the name Unity gives instantiated copies, so only spawned
			// list rows match here.
			if (transform.name == "Sprite_Weapon_ListItem(Clone)" || transform.name == "Sprite_Mask_ListItem(Clone)"
				|| transform.name == "Sprite_Shield_ListItem(Clone)")// equipment select
			{
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");

				lasManager.SelectEquipment(gameObject);
            }
			else if (transform.name == "Sprite_Material_ListItem(Clone)")
			{
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");

				lasManager.SelectMaterial (gameObject);
				return;
			}
        }
        else
        {
            // This branch also runs on every press, which is what clears the drag flag before a
            // new gesture.
            isDragged = false;

            if (transform.name == "Sprite_Sell_Button")
            {
                lasManager.EnablePressedSprite(transform, false);
            }
        }

        if (pressed)
        {
            // On press the sell button's sprite is first turned off above and then on here. The
            // release turns it off before selling.
            if (transform.name == "Sprite_Sell_Button")
            {
                lasManager.EnablePressedSprite(transform, true);
            }
        }
    }
}
