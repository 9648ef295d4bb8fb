/*
 * Runs the equipment shop and wardrobe. The left column lists one category's items with buttons to
 * try on, wear, unwear or buy each one. The right column shows the player's money and gold and the
 * bonuses of the items on the preview. The constructor loads the items and images of four
 * categories once, for the player's level. A preview ragdoll is created on each showing and
 * destroyed on leave. Each click changes the shared playerDef, saves it through PreferencesManager
 * and repeats the change on the preview with a SendMessage named "Set" plus the category.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EquipmentsScreen : MenuScreen
{
    private Texture2D clrSpaceTexture;
	private Texture2D clrSpaceRing;
	
	private Rect clrSpaceRect1;
	private Rect clrSpaceRect2;
	private Vector2 clrSpacePos1;
	private Vector2 clrSpacePos2;
	
    private GameObject playerGameObject;


    /// <summary>
    /// Tab labels for the selection grid; their order must match the cases in LeftColumn's switch,
    /// since the grid returns a position in this array.
    /// </summary>
    private string[] categories = new string[] { "Hats", "Shorts", "Gloves" };

    /// <summary>
    /// Position in categories chosen in the grid, rewritten on every LeftColumn call.
    /// </summary>
    private int selectedCategoryIndex;
    private Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// Item lists per category, filled once in the constructor for the player's level at that
    /// moment, so a level gained while the screen exists is not reflected here.
    /// </summary>
    private GLEquipment[] hats;
    private GLEquipment[] shorts;
    private GLEquipment[] gloves;
    private GLEquipment[] boots;

    /// <summary>
    /// Images parallel to the item arrays above: LeftColumn reads image i for item i, so each pair
    /// must have the same length and order.
    /// </summary>
    private Texture2D[] hatsImages;
    private Texture2D[] shortsImages;
    private Texture2D[] glovesImages;
    private Texture2D[] bootsImages;

    /// <summary>
    /// Point at one of the item and image array pairs above; LeftColumn sets them from the grid
    /// before drawing the list.
    /// </summary>
    private GLEquipment[] selectedCategoryEqipments;
    private Texture2D[] selectedCategoryImages;

    private int hatIndexSelected;
    private int shortsIndexSelected;
    private int glovesIndexSelected;
    private int bootsIndexSelected;
    private int selectedIndex;

    /// <summary>
    /// Id the player wears in the shown category, read from playerDef at the start of each
    /// LeftColumn call; it picks between the Wear and Unwear buttons.
    /// </summary>
    private int usingEquipmentId;

    /// <summary>
    /// Items whose bonuses the right column shows. Try-on, wear and buy set them; unwear sets them
    /// to null, and RightColumn then puts in a new GLEquipment.
    /// </summary>
    private GLEquipment selectedHat;
    private GLEquipment selectedGloves;
    private GLEquipment selectedShorts;

    public EquipmentsScreen()
    {
        // Called here so the preview ragdoll exists before the first draw, because LeftColumn
        // sends messages to playerGameObject.
        OnScreenChanged();

        // Each list comes from EquipmentsManager filtered by the player's current level.
        hats = EquipmentsManager.AvailableEquipmentsByCategory("Hats", playerDef.lvl);
        shorts = EquipmentsManager.AvailableEquipmentsByCategory("Shorts", playerDef.lvl);
        gloves = EquipmentsManager.AvailableEquipmentsByCategory("Gloves", playerDef.lvl);
        boots = EquipmentsManager.AvailableEquipmentsByCategory("Boots", playerDef.lvl);


        // Loaded with the same category and level as the lists above, so the indexes match.
        hatsImages = EquipmentsManager.LoadEquipmentImagesByCategory("Hats", playerDef.lvl);
        shortsImages = EquipmentsManager.LoadEquipmentImagesByCategory("Shorts", playerDef.lvl);
        glovesImages = EquipmentsManager.LoadEquipmentImagesByCategory("Gloves", playerDef.lvl);
        bootsImages = EquipmentsManager.LoadEquipmentImagesByCategory("Boots", playerDef.lvl);
        
        // Starts the stat labels from the items the player wears now.
        selectedHat = EquipmentsManager.GetEquipmentById(playerDef.hatEqupId);
        selectedGloves = EquipmentsManager.GetEquipmentById(playerDef.glowesEqupId);
        selectedShorts = EquipmentsManager.GetEquipmentById(playerDef.shortsEqupId);
    }

    /// <summary>
    /// Builds the preview ragdoll each time this screen is shown, also on return from the shop.
    /// OnScreenLeave destroys it, so each showing owns exactly one preview object.
    /// </summary>
    protected override void OnScreenChanged()
    {
        playerGameObject = (GameObject)GameObject.Instantiate(Resources.Load("RagdollPhotonColor4", typeof(GameObject)), new Vector3(3, 0f, 0f), new Quaternion());
        playerGameObject.SendMessage("SetFillColor", playerDef.fillClr);
        playerGameObject.SendMessage("SetOutlineColor", playerDef.outlineClr);
        playerGameObject.SendMessage("SetHats", playerDef.hatEqupId);
        playerGameObject.SendMessage("SetGloves", playerDef.glowesEqupId);
        playerGameObject.SendMessage("SetShorts", playerDef.shortsEqupId);
    }

    /// <summary>
    /// Destroys this showing's preview, so returning builds a new one rather than stacking copies.
    /// </summary>
    protected override void OnScreenLeave()
    {
        GameObject.Destroy(playerGameObject);
    }

    protected override void LeftColumn()
    {
        

        // One row with a column per label, so the three tabs sit side by side.
        selectedCategoryIndex = GUILayout.SelectionGrid(selectedCategoryIndex, categories, categories.Length, Menu.Instance.selectionGridStyle, new GUILayoutOption[] { GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio) });
        // Copies the chosen category's items, images and worn id into the shared fields used by
        // the list below.
        switch (selectedCategoryIndex)
        {
            case 0:
                selectedCategoryEqipments = hats;
                selectedCategoryImages = hatsImages;
                usingEquipmentId = playerDef.hatEqupId;
                break;
            case 1:
                selectedCategoryEqipments = shorts;
                selectedCategoryImages = shortsImages;
                usingEquipmentId = playerDef.shortsEqupId;
                break;
            case 2:
                selectedCategoryEqipments = gloves;
                selectedCategoryImages = glovesImages;
                usingEquipmentId = playerDef.glowesEqupId;
                break;
            case 3:
                selectedCategoryEqipments = boots;
                selectedCategoryImages = bootsImages;
                usingEquipmentId = playerDef.bootsEqupId;
                break;
            default:
                break;
        }
        
        
        GUILayout.Space(0);
        scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, true, new GUILayoutOption[] { GUILayout.Width(261 * ratio), GUILayout.Height(325 * ratio) });
        
        

        Debug.Log(selectedCategoryEqipments.Length);

        var index = 0;

        // Items below are drawn with BeginArea at fixed positions, which do not add to the layout,
        // so this empty label reserves the scroll height. For 4 items at ratio 1 that is 440
        // pixels.
        GUILayout.Label("", new GUILayoutOption[] { GUILayout.Height(selectedCategoryEqipments.Length * 110 * ratio) });
     

        // Index walks in step with the loop, so it places each row and picks its image from the
        // parallel array.
        foreach (var eqip in selectedCategoryEqipments)
        {
            // Each row is 110*ratio tall and starts at index*110*ratio; at ratio 1 the third item
            // (index 2) starts at y=220.
            GUILayout.BeginArea(new Rect(0,index * 110 * ratio,105 * ratio * 2, 110 * ratio));
            GUILayout.BeginHorizontal();
            var image = new GUIContent(selectedCategoryImages[index]);
            
            // Clicking the image only tries the item on: it changes the preview and the stat item
            // but not playerDef, and nothing is saved.
            if (GUILayout.Button(image, Menu.Instance.equipmentButtonStyle, new GUILayoutOption[] { GUILayout.Width(100 * ratio), GUILayout.Height(100 * ratio) }))
            {
                InfinarioController.Instance.ReportTriedEquipment(eqip.id, eqip.category);
                // The message name is built from the category, for example "SetHats" for a hat.
                playerGameObject.SendMessage("Set"+eqip.category, eqip.id);
                if (eqip.category.Equals("Hats"))
                {
                    selectedHat = eqip;
                }
                if (eqip.category.Equals("Shorts"))
                {
                    selectedShorts = eqip;
                }
                if (eqip.category.Equals("Gloves"))
                {
                    selectedGloves = eqip;
                }
            }
            // Resets the GUI enabled flag so a disabled buy button from the row before does not
            // grey out this row's image button.
            GUI.enabled = true;

            GUILayout.Space(8 * ratio);

            GUILayout.BeginVertical();
            // An item is owned when its id is in playerDef.equimentsIds; owned items get Wear or
            // Unwear, others get two buy buttons.
            if (playerDef.equimentsIds.Contains(eqip.id))
            {
                // usingEquipmentId was read at the start of this call, so after a click the label
                // switches to Unwear on the next GUI pass.
                if (usingEquipmentId != eqip.id)
                {
                    if (GUILayout.Button("Wear", new GUILayoutOption[] { GUILayout.Height(57 * ratio), GUILayout.Width(100*ratio) }))
                    {
                        if (eqip.category.Equals("Hats"))
                        {
                            playerDef.hatEqupId = eqip.id;
                            selectedHat = eqip;
                        }
                        if (eqip.category.Equals("Shorts"))
                        {
                            playerDef.shortsEqupId = eqip.id; 
                            selectedShorts = eqip;
                        }
                        if (eqip.category.Equals("Gloves"))
                        {
                            playerDef.glowesEqupId = eqip.id;
                            selectedGloves = eqip;
                        }
                        if (eqip.category.Equals("Boots"))
                        {
                            playerDef.bootsEqupId = eqip.id;
                        }
                        // The new worn id is saved before the preview and analytics are updated.
                        PreferencesManager.SavePlayerDefinition();
                        playerGameObject.SendMessage("Set" + eqip.category, eqip.id);
                        InfinarioController.Instance.ReportWearEquipment(eqip.id, eqip.category);
                    }

                }
                else
                {
                    // Unwear clears the worn id to 0 and the stat item to null, then saves.
                    if (GUILayout.Button("Unwear", new GUILayoutOption[] { GUILayout.Height(57 * ratio), GUILayout.Width(100 * ratio) }))
                    {
                        if (eqip.category.Equals("Hats"))
                        {
                            playerDef.hatEqupId = 0;
                            selectedHat = null;
                        }
                        if (eqip.category.Equals("Shorts"))
                        {
                            playerDef.shortsEqupId = 0;
                            selectedShorts = null;
                        }
                        if (eqip.category.Equals("Gloves"))
                        {
                            playerDef.glowesEqupId = 0;
                            selectedGloves = null;
                        }
                        if (eqip.category.Equals("Boots"))
                        {
                            playerDef.bootsEqupId = 0;
                        }
                        PreferencesManager.SavePlayerDefinition();
                        // The preview gets the value 1 rather than 0 for an unworn slot.
                        playerGameObject.SendMessage("Set" + eqip.category, 1);
                    }
                }
            }
            else
            {
                // Disabling the GUI before drawing the button makes it unclickable when the money
                // check fails.
                if (!GLCostCalculator.haveEnoughMoney(eqip.cost))
                {
                    GUI.enabled = false;
                }

                if (GUILayout.Button(new GUIContent(" " + eqip.cost, i_coins),
                    Menu.Instance.equipmentBuyButtonStyle,
                    new GUILayoutOption[] { GUILayout.Height(48 * ratio), GUILayout.Width(100 * ratio) }))
                {
                    // The owned ids are kept in an array, so buying copies them to a list, appends
                    // the id, and writes back a new array.
                    var ids = new List<int>(playerDef.equimentsIds);
                    ids.Add(eqip.id);
                    playerDef.equimentsIds = ids.ToArray();
                    // Buying takes the price and also puts the item on at once, then saves
                    // everything in one call.
                    playerDef.money -= eqip.cost;
                    if (eqip.category.Equals("Hats"))
                    {
                        playerDef.hatEqupId = eqip.id;
                        selectedHat = eqip;
                    }
                    if (eqip.category.Equals("Shorts"))
                    {
                        playerDef.shortsEqupId = eqip.id;
                        selectedShorts = eqip;
                    }
                    if (eqip.category.Equals("Gloves"))
                    {
                        playerDef.glowesEqupId = eqip.id;
                        selectedGloves = eqip;
                    }
                    if (eqip.category.Equals("Boots"))
                    {
                        playerDef.bootsEqupId = eqip.id;
                    }
                    PreferencesManager.SavePlayerDefinition();
                    playerGameObject.SendMessage("Set" + eqip.category, eqip.id);
                    InfinarioController.Instance.ReportBoughtEquipment(eqip.id, eqip.category, eqip.cost, "money");
                }

                GUI.enabled = true;

                GUILayout.Space(2 * ratio);
                // Gold price is a fifth of the money cost: cost 250 gives 50 gold, and cost 12
                // gives 2.4.
                if (!GLCostCalculator.haveEnoughGold(eqip.cost / 5f))
                {
                    GUI.enabled = false;
                }

                // The same gold price is shown on the button, deducted and sent to analytics, so
                // all three stay equal.
                if (GUILayout.Button(new GUIContent(" " + eqip.cost / 5f, i_coins_gold),
                    Menu.Instance.equipmentBuyButtonStyle,
                    new GUILayoutOption[] { GUILayout.Height(48 * ratio), GUILayout.Width(100 * ratio) }))
                {
                    var ids = new List<int>(playerDef.equimentsIds);
                    ids.Add(eqip.id);
                    playerDef.equimentsIds = ids.ToArray();
                    playerDef.gold -= eqip.cost / 5f;
                    if (eqip.category.Equals("Hats"))
                    {
                        playerDef.hatEqupId = eqip.id;
                        selectedHat = eqip;
                    }
                    if (eqip.category.Equals("Shorts"))
                    {
                        playerDef.shortsEqupId = eqip.id;
                        selectedShorts = eqip;
                    }
                    if (eqip.category.Equals("Gloves"))
                    {
                        playerDef.glowesEqupId = eqip.id;
                        selectedGloves = eqip;
                    }
                    if (eqip.category.Equals("Boots"))
                    {
                        playerDef.bootsEqupId = eqip.id;
                    }
                    PreferencesManager.SavePlayerDefinition();
                    playerGameObject.SendMessage("Set" + eqip.category, eqip.id);
                    InfinarioController.Instance.ReportBoughtEquipment(eqip.id, eqip.category, eqip.cost / 5f, "gold");
                }
                GUI.enabled = true;
            }
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
            index++;
        }

        // The hint under the list depends on the player's level: up to 10 it points to levelling
        // up, beyond that to future updates.
        if (playerDef.lvl <= 10)
        {
            GUILayout.Label("Reach next level to unlock more items!", Menu.Instance.emptyStyle,
            new GUILayoutOption[] { GUILayout.Height(57 * ratio) });
        }
        else
        {
            GUILayout.Label("More items will be available in future updates", Menu.Instance.emptyStyle,
            new GUILayoutOption[] { GUILayout.Height(57 * ratio) });
        }

        GUILayout.EndScrollView();
        

    }

    protected override void RightColumn()
    {
        GUILayout.BeginHorizontal();
        // Shows the current money and gold balances; they change on the next pass after a
        // purchase.
        GUILayout.Label(new GUIContent(" " + playerDef.money, i_coins), Menu.Instance.frameStyle, new GUILayoutOption[] { GUILayout.Width(90 * ratio), GUILayout.Height(57 * ratio) });
        GUILayout.Space(10 * ratio);
        GUILayout.Label(new GUIContent(" " + playerDef.gold, i_coins_gold), Menu.Instance.frameStyle, new GUILayoutOption[] { GUILayout.Width(90 * ratio), GUILayout.Height(57 * ratio) });
        GUILayout.Space(10 * ratio);
        // Opens the coins screen with this one as the screen to return to.
        if (GUILayout.Button(i_plus, new GUILayoutOption[] { GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio) }))
        {
            NextScreen(new CoinsScreen(), this);
        }
        GUILayout.EndHorizontal();
        
        GUILayout.Space(10 * ratio);
        // Three empty labels pad the column so the stat row sits lower.
        GUILayout.Label("", Menu.Instance.emptyStyle, new GUILayoutOption[] { GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio) });
        GUILayout.Space(10 * ratio);
        GUILayout.Label("", Menu.Instance.emptyStyle, new GUILayoutOption[] { GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio) });
        GUILayout.Space(10 * ratio);
        GUILayout.Label("", Menu.Instance.emptyStyle, new GUILayoutOption[] { GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio) });
        GUILayout.Space(10 * ratio);
		
			// Replaces null stat items with a new GLEquipment so the labels below can read
			// skillImprovedAmount after an unwear.
			if (selectedHat == null)
            {
                selectedHat = new GLEquipment();
            }

			if (selectedGloves == null)
            {
                selectedGloves = new GLEquipment();
            }

            if (selectedShorts == null)
            {
                selectedShorts = new GLEquipment();
            }

        GUILayout.BeginHorizontal();

        	// Gloves feed the attack label, the hat the defense label and the shorts the kick
        	// label, each from the previewed item.
        	GUILayout.Label(new GUIContent("+" + selectedGloves.skillImprovedAmount+"%", i_attack), Menu.Instance.frameStyle, new GUILayoutOption[] { GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio) });
			GUILayout.Space(10 * ratio);
			GUILayout.Label(new GUIContent("+" + selectedHat.skillImprovedAmount+"%", i_defense), Menu.Instance.frameStyle, new GUILayoutOption[] { GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio) });
			GUILayout.Space(10 * ratio);
			GUILayout.Label(new GUIContent("+" + selectedShorts.skillImprovedAmount+"%", i_kick), Menu.Instance.frameStyle, new GUILayoutOption[] { GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio) });
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);

             GUILayout.BeginHorizontal();

             GUILayout.Label("Tap on an item to try it on", Menu.Instance.emptyStyle,
                 new GUILayoutOption[] { GUILayout.Height(57 * ratio) });

             // Goes back to the screen this one was opened from.
             if (GUILayout.Button(i_back, Menu.Instance.greyButtonStyle,
                  new GUILayoutOption[] { GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio) }))
             {
              PreviousScreen();
             }
              GUILayout.EndHorizontal();
    }
}
