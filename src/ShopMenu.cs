/*
 * Runs a character-skin shop. It seeds per-skin ownership flags and the selected skin in
 * ProtectedPrefs, puts the selected skin's texture and extra meshes on the player models, and lets
 * the player browse skins, buy them with Coins and select one. One rule ties everything together:
 * browse position skinIndex i uses texture skins[i], ownership key "Character{i+1}" and stored
 * Player value i+1. Update redraws the shop preview and its buttons only while isMenu is true and
 * refreshed is false, so every action that changes state clears refreshed. A separate reward path
 * adds a random Coins bonus after a finished ad or a direct ShowAdPanel call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;

/// <summary>
/// Persistent state (Coins, Swords, Player and Character1 to Character15) is read from and written
/// to ProtectedPrefs on each use. The only state held in memory is the browse index and the isMenu
/// and refreshed flags.
/// </summary>
public class ShopMenu : MonoBehaviour
{
		/// <summary>
		/// Used only by BuyButton. It logs one "Unlocked" event per successful purchase, and the
		/// category names the character number, which is skinIndex + 1.
		/// </summary>
		public GoogleAnalyticsV4 googleAnalytics;
		/// <summary>
		/// Passed to Advertisement.Initialize in Start, together with true for the test-mode
		/// argument.
		/// </summary>
		private string gameId = "YOUR_UNITY_ADS_GAME_ID";
		/// <summary>
		/// ADFinish shows this window for three seconds after setting rewardInfo to the amount won.
		/// Start sets rewardButton's visibility, and ADFinish sets it again at random after each
		/// reward.
		/// </summary>
		public GameObject rewardWindow;
		public Text rewardInfo;
		public GameObject rewardButton;
  		
		/// <summary>
		/// True between isMenuOn and isMenuOff. While it is true, Update puts the browsed skin's
		/// texture on PlayerMesh instead of the selected one.
		/// </summary>
		private bool isMenu;
		/// <summary>
		/// Needs at least 15 textures, because Check and the preview cases index up to skins[14].
		/// Update clamps skinIndex to skins.Length - 1, so extra textures can be browsed, but they
		/// have no switch case and their buttons are not updated.
		/// </summary>
		public Texture2D[] skins;
		/// <summary>
		/// The current browse position. lRow and rRow move it with no bounds check, and only Update
		/// clamps it into 0..skins.Length - 1, so for example -1 becomes 0 on the next preview
		/// rebuild.
		/// </summary>
		int skinIndex;
		/// <summary>
		/// kruk and cap (and krukMenu and capMenu) are shown only for Player 8 / index 7. spectate
		/// and spectMenu are shown only for Player 9 / index 8, and hair only for Player 13 and 15
		/// / indexes 12 and 14. Each takes that skin's texture. hair has no menu counterpart, so
		/// Check and the preview both toggle the same object.
		/// </summary>
		public GameObject PlayerMesh,PlayerMeshMenu,kruk,cap,spectate,krukMenu,capMenu,spectMenu,hair;
        /// <summary>
        /// Every preview case sets this to an empty string.
        /// </summary>
        public Text SkinName;
		/// <summary>
		/// Shows the cost of an unowned skin. These strings are separate from the thresholds in
		/// BuyButton, so the two must be kept in step by hand.
		/// </summary>
		public Text price;
		public Text selectButtonText;
		/// <summary>
		/// Each preview case with a not-owned branch turns on exactly one of these. buyBtn is shown
		/// when the Character flag is not 1, and selectBtn when it is.
		/// </summary>
		public GameObject buyBtn,selectBtn;
		/// <summary>
		/// Redraw guard for Update. False means the preview is rebuilt on the next frame, and
		/// Update sets it back to true so the switch does not run on every frame.
		/// </summary>
		bool refreshed;
		/// <summary>
		/// Check shows it when Swords is at least 100; for example, 99 hides it and 100 shows it.
		/// </summary>
		public GameObject sword;
		/// <summary>
		/// When true, Check updates only PlayerMesh and its in-game extra meshes. Start also leaves
		/// the reward window and button alone, so neither method touches the menu-only references
		/// in that scene.
		/// </summary>
		public bool noMenu;

    /// <summary>
    /// Resets the browse state, starts ads where supported, seeds save keys on first run, applies
    /// the saved skin through Check and finally sets the reward UI.
    /// </summary>
    void Start()
    {	
    	isMenu = false;
    	skinIndex = 0;
    	refreshed = false;

    	// Ads are initialized only on platforms that report support.
    	if(Advertisement.isSupported) {
		    Advertisement.Initialize(gameId, true);
		}

    		// Seeding runs only while Player is missing, so once Player exists these keys are
    		// never created here. Each HasKey check also stops an existing flag from being
    		// overwritten; for example, a bought Character5 = 1 survives if Player is ever
    		// deleted.
    		if(!ProtectedPrefs.HasKey("Player"))
    		{
				if(!ProtectedPrefs.HasKey("Character1"))
				{
					// The first skin starts owned (1), and Character2 to Character15 below start
					// locked (0).
					ProtectedPrefs.SetInt("Character1", 1);
				}

				if(!ProtectedPrefs.HasKey("Character2"))
				{
					ProtectedPrefs.SetInt("Character2", 0);
				}

				if(!ProtectedPrefs.HasKey("Character3"))
				{
					ProtectedPrefs.SetInt("Character3", 0);
				}

				if(!ProtectedPrefs.HasKey("Character4"))
				{
					ProtectedPrefs.SetInt("Character4", 0);
				}

				if(!ProtectedPrefs.HasKey("Character5"))
				{
					ProtectedPrefs.SetInt("Character5", 0);
				}

				if(!ProtectedPrefs.HasKey("Character6"))
				{
					ProtectedPrefs.SetInt("Character6", 0);
				}

				if(!ProtectedPrefs.HasKey("Character7"))
				{
					ProtectedPrefs.SetInt("Character7", 0);
				}

				if(!ProtectedPrefs.HasKey("Character8"))
				{
					ProtectedPrefs.SetInt("Character8", 0);
				}

				if(!ProtectedPrefs.HasKey("Character9"))
				{
					ProtectedPrefs.SetInt("Character9", 0);
				}

				if(!ProtectedPrefs.HasKey("Character10"))
				{
					ProtectedPrefs.SetInt("Character10", 0);
				}

				if(!ProtectedPrefs.HasKey("Character11"))
				{
					ProtectedPrefs.SetInt("Character11", 0);
				}

				if(!ProtectedPrefs.HasKey("Character12"))
				{
					ProtectedPrefs.SetInt("Character12", 0);
				}

				if(!ProtectedPrefs.HasKey("Character13"))
				{
					ProtectedPrefs.SetInt("Character13", 0);
				}

				if(!ProtectedPrefs.HasKey("Character14"))
				{
					ProtectedPrefs.SetInt("Character14", 0);
				}

				if(!ProtectedPrefs.HasKey("Character15"))
				{
					ProtectedPrefs.SetInt("Character15", 0);
				}

    			if(!ProtectedPrefs.HasKey("Player"))
    			{
    				// Stored Player values count from 1, so Player 1 means skins[0], which Check's
    				// final else branch applies.
    				ProtectedPrefs.SetInt("Player", 1);
    			}
   			}
   		// Check runs after seeding, so on first run it applies the Player value of 1 that was just
   		// written.
   		Check();

   		// These references are touched only when noMenu is false. The reward window starts hidden
   		// and the reward button visible.
   		if(!noMenu){
			rewardWindow.SetActive(false);
			rewardButton.SetActive(true);
		}	
    }


    /// <summary>
    /// Applies the stored Player value to the live models. Player n from 2 to 15 uses skins[n-1];
    /// any other value, such as 1, 0 or 16, falls through to the last else and uses skins[0]. Each
    /// branch sets every extra mesh on or off explicitly, so moving from Player 8 to Player 3 hides
    /// the kruk and cap left from before.
    /// </summary>
    void Check()
    {
        if(noMenu)
        {
        		// Checked again on every call, so the sword follows the current Swords count
        		// rather than staying on once shown.
        		if (ProtectedPrefs.GetInt("Swords") >= 100)
				{
					sword.SetActive(true);
				}
				else
				{
					sword.SetActive(false);
				}

				if(ProtectedPrefs.GetInt("Player") == 2)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[1];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 3)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[2];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 4)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[3];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 5)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[4];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 6)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[5];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 7)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[6];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 8)
    			{
    				// Player 8 is the only value that shows kruk and cap, and both take the body
    				// texture skins[7].
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[7];
    				kruk.SetActive(true); cap.SetActive(true); spectate.SetActive(false);  hair.SetActive(false);
    				kruk.GetComponent<Renderer>().material.mainTexture  = skins[7];
    				cap.GetComponent<Renderer>().material.mainTexture  = skins[7];
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 9)
    			{
    				// Player 9 is the only value that shows spectate, textured with skins[8].
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[8];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(true);  hair.SetActive(false);
    				spectate.GetComponent<Renderer>().material.mainTexture  = skins[8];
    			}
				else if(ProtectedPrefs.GetInt("Player") == 10)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[9];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 11)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[10];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 12)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[11];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 13)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[12];
    				// Player 13 and Player 15 show hair, textured with skins[12] and skins[14]
    				// respectively.
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(true);
    				hair.GetComponent<Renderer>().material.mainTexture = skins[12];
    			}
				else if(ProtectedPrefs.GetInt("Player") == 14)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[13];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 15)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[14];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(true);
    				hair.GetComponent<Renderer>().material.mainTexture = skins[14];
    			}
    			else
    			{
    				// Fallback for Player 1 and for any value outside 2..15.
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[0];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false); hair.SetActive(false);
    			}
        }
        else
        {
			// Menu branch. It uses the same Player-to-texture mapping but mirrors every texture
			// and mesh toggle onto PlayerMeshMenu and the *Menu objects, so the menu model also
			// shows the selected skin.
			if (ProtectedPrefs.GetInt("Swords") >= 100)
				{
					sword.SetActive(true);
				}
				else
				{
					sword.SetActive(false);
				}

				if(ProtectedPrefs.GetInt("Player") == 2)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[1];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[1];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false); krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);    hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 3)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[2];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[2];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false); krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);  hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 4)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[3];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[3];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false); krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);    hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 5)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[4];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[4];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false); krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);    hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 6)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[5];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[5];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false); krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);   hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 7)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[6];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[6];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false); krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);    hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 8)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[7];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[7];
    				kruk.SetActive(true); cap.SetActive(true); spectate.SetActive(false);
    				kruk.GetComponent<Renderer>().material.mainTexture  = skins[7];
    				cap.GetComponent<Renderer>().material.mainTexture  = skins[7];
    				// The shared hair object is hidden here, as in every branch except Player 13
    				// and 15.
    				krukMenu.SetActive(true); capMenu.SetActive(true);   hair.SetActive(false); spectMenu.SetActive(false);
    				krukMenu.GetComponent<Renderer>().material.mainTexture  = skins[7];
    				capMenu.GetComponent<Renderer>().material.mainTexture  = skins[7];
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 9)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[8];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[8];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(true);
    				spectate.GetComponent<Renderer>().material.mainTexture  = skins[8];
    				// spectMenu mirrors spectate with the same skins[8] texture.
    				krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(true);   hair.SetActive(false);
    				spectMenu.GetComponent<Renderer>().material.mainTexture  = skins[8];
    			}
				else if(ProtectedPrefs.GetInt("Player") == 10)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[9];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[9];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false); krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);    hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 11)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[10];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[10];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false); krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);    hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 12)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[11];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[11];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false); krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);    hair.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 13)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[12];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[12];
    				// hair has no menu twin, so this single toggle serves both the in-game and the
    				// menu model.
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(true);
    				hair.GetComponent<Renderer>().material.mainTexture = skins[12];
    				krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);
    			}
				else if(ProtectedPrefs.GetInt("Player") == 14)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[13];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[13];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);  hair.SetActive(false);
    				krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);
    			}
    			else if(ProtectedPrefs.GetInt("Player") == 15)
    			{
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[14];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[14];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false);   hair.SetActive(true);
    				hair.GetComponent<Renderer>().material.mainTexture = skins[14];
    				krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);
    			}
    			else
    			{
    				// Same fallback as the noMenu branch, applied to both body meshes.
    				PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[0];
    				PlayerMeshMenu.GetComponent<Renderer>().material.mainTexture = skins[0];
    				kruk.SetActive(false); cap.SetActive(false); spectate.SetActive(false); krukMenu.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);   hair.SetActive(false);
    			}
		}
    }

    /// <summary>
    /// Handles Escape first, then rebuilds the shop preview when one is pending.
    /// </summary>
    void Update()
    {
    	// GetKey is true on every frame the key is held, so Check runs again on each of those
    	// frames. Clearing refreshed makes an open preview redraw afterwards, over the texture
    	// Check just put on PlayerMesh.
    	if(Input.GetKey (KeyCode.Escape))
    	{
    		Check();
    		refreshed = false;
    	}


    	// Rebuilds once per change. lRow, rRow, BuyButton, SelectButton, isMenuOn and Escape each
    	// clear refreshed, and the end of this block sets it back.
    	if(isMenu && !refreshed)
    	{
    		// Clamping here keeps skins[skinIndex] in range. For example, with 15 skins, calling
    		// rRow at index 14 gives 15, which is clamped back to 14 before use.
    		if(skinIndex < 0)
    		{
    			skinIndex = 0;
    		}
    		if(skinIndex > skins.Length -1)
    		{
    			skinIndex = skins.Length -1;
    		}

    		// The preview writes only PlayerMesh, not PlayerMeshMenu. The body keeps this texture
    		// until Check runs again, on Escape or isMenuOff.
    		PlayerMesh.GetComponent<Renderer>().material.mainTexture = skins[skinIndex];

    		// Each case toggles the menu extra meshes for skin i, then either shows
    		// Select/Selected when "Character{i+1}" is 1 or shows buyBtn and the price when it is
    		// not. The text reads "Selected" when the stored Player equals i+1; for example, index
    		// 3 is selected when Player is 4.
    		switch(skinIndex)
    		{
    			// Case 0 has only the owned branch. When Character1 is not 1, buyBtn, selectBtn
    			// and price keep whatever state the previously shown case left.
    			case 0: 
    			SkinName.text = string.Empty;
    			krukMenu.SetActive(false); hair.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);
    				if(ProtectedPrefs.GetInt("Character1") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 1)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    			 break;
    			case 1: 
    			SkinName.text = string.Empty;
    			krukMenu.SetActive(false); capMenu.SetActive(false); hair.SetActive(false); spectMenu.SetActive(false);
    				if(ProtectedPrefs.GetInt("Character2") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 2)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					// Display text only. For example, index 1 shows "10 000", while BuyButton
    					// separately requires Coins >= 10000.
    					price.text = "10 000";
    				}
    			 break;
    			case 2: 
    			krukMenu.SetActive(false); capMenu.SetActive(false); hair.SetActive(false); spectMenu.SetActive(false);
    			SkinName.text = string.Empty;
    				if(ProtectedPrefs.GetInt("Character3") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 3)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "25 000";
    				}
    			 break;
    			case 3: 
    			SkinName.text = string.Empty;
    			krukMenu.SetActive(false); hair.SetActive(false); capMenu.SetActive(false); spectMenu.SetActive(false);
    				if(ProtectedPrefs.GetInt("Character4") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 4)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "35 000";
    				}
    			 break;
    			case 4: 
    			krukMenu.SetActive(false); capMenu.SetActive(false); hair.SetActive(false); spectMenu.SetActive(false);
    			SkinName.text = string.Empty;
    				if(ProtectedPrefs.GetInt("Character5") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 5)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "50 000";
    				}
    			 break;
    			case 5: 
    			krukMenu.SetActive(false); capMenu.SetActive(false); hair.SetActive(false); spectMenu.SetActive(false);
    			SkinName.text = string.Empty;
    				if(ProtectedPrefs.GetInt("Character6") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 6)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "70 000";
    				}
    			 break;
    			case 6: 
    			SkinName.text = string.Empty;
    			krukMenu.SetActive(false); capMenu.SetActive(false); hair.SetActive(false); spectMenu.SetActive(false);
    				if(ProtectedPrefs.GetInt("Character7") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 7)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "90 000";
    				}
    			 break;
    			case 7: 
    			// Index 7 previews the kruk and cap menu meshes with skins[7], matching Check's
    			// Player 8 branch.
    			krukMenu.SetActive(true); capMenu.SetActive(true); hair.SetActive(false); spectMenu.SetActive(false);
    			krukMenu.GetComponent<Renderer>().material.mainTexture  = skins[7];
    			capMenu.GetComponent<Renderer>().material.mainTexture  = skins[7];
    			SkinName.text = string.Empty;
    				if(ProtectedPrefs.GetInt("Character8") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 8)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "100 000";
    				}
    			 break;
    			case 8: 
    			// Index 8 previews spectMenu with skins[8], matching Check's Player 9 branch.
    			krukMenu.SetActive(false); capMenu.SetActive(false); hair.SetActive(false); spectMenu.SetActive(true);
    			spectMenu.GetComponent<Renderer>().material.mainTexture  = skins[8];
    			SkinName.text = string.Empty;
    				if(ProtectedPrefs.GetInt("Character9") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 9)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "115 000";
    				}
    			 break;
    			case 9: 
    			krukMenu.SetActive(false); capMenu.SetActive(false); hair.SetActive(false); spectMenu.SetActive(false);
    			SkinName.text = string.Empty;
    				if(ProtectedPrefs.GetInt("Character10") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 10)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "125 000";
    				}
    			 break;
    			case 10: 
    			krukMenu.SetActive(false); capMenu.SetActive(false); hair.SetActive(false); spectMenu.SetActive(false);
    			SkinName.text = string.Empty;
    				if(ProtectedPrefs.GetInt("Character11") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 11)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "135 000";
    				}
    			 break;
    			case 11: 
    			krukMenu.SetActive(false); capMenu.SetActive(false); hair.SetActive(false); spectMenu.SetActive(false);
    			SkinName.text = string.Empty;
    				if(ProtectedPrefs.GetInt("Character12") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 12)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "150 000";
    				}
    			 break;
    			case 12: 
    			// hair is the same object Check uses, so previewing index 12 or 14 also toggles
    			// the in-game hair until another case or Check turns it off.
    			krukMenu.SetActive(false); capMenu.SetActive(false); hair.SetActive(true); spectMenu.SetActive(false);
    			SkinName.text = string.Empty;
    			hair.GetComponent<Renderer>().material.mainTexture  = skins[12];

    				if(ProtectedPrefs.GetInt("Character13") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 13)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					// Indexes 12, 13 and 14 all show the same price, 199 000, matching the
    					// shared 199000 threshold in BuyButton.
    					price.text = "199 000";
    				}
    			 break;
    			case 13: 
    			krukMenu.SetActive(false); capMenu.SetActive(false);  hair.SetActive(false); spectMenu.SetActive(false);
    			SkinName.text = string.Empty;
    				if(ProtectedPrefs.GetInt("Character14") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 14)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "199 000";
    				}
    			 break;
    			case 14: 
    			krukMenu.SetActive(false); capMenu.SetActive(false);  hair.SetActive(true); spectMenu.SetActive(false);
    			SkinName.text = string.Empty;
    			hair.GetComponent<Renderer>().material.mainTexture  = skins[14];

    				if(ProtectedPrefs.GetInt("Character15") == 1)
    				{
    					buyBtn.SetActive(false);
    					selectBtn.SetActive(true);
    					if(ProtectedPrefs.GetInt("Player") == 15)
    					{
    						selectButtonText.text = "Selected";
    					}
    					else
    					{
    						selectButtonText.text = "Select";
    					}
    				}
    				else
    				{
    					buyBtn.SetActive(true);
    					selectBtn.SetActive(false);
    					price.text = "199 000";
    				}
    			 break;
    		}
    	// Marks the preview as drawn; the next change must clear refreshed again before anything
    	// is redrawn.
    	refreshed = true;
    	}
    	else
    	{
    	}
    }

    /// <summary>
    /// Moves back one skin and asks for a redraw; bounds are applied later by Update, not here.
    /// </summary>
    public void lRow()
    {
    	skinIndex --;
    	refreshed = false;
    }

    /// <summary>
    /// Moves forward one skin and asks for a redraw. As with lRow, Update clamps the index.
    /// </summary>
    public void rRow()
    {
    	skinIndex ++;
    	refreshed = false;
    }

    /// <summary>
    /// Clears refreshed first, so the next Update shows the new ownership or, if nothing was
    /// bought, redraws the same state. The branch for index i needs Coins of at least the price; it
    /// logs the event, sets Character{i+1} to 1 and subtracts the price, so 30000 coins at index 2
    /// (price 25000) leaves 5000. With too few coins, the else-if chain moves on to branches that
    /// test other indexes, so nothing is written. Buying does not change Player, so a bought skin
    /// still needs SelectButton.
    /// </summary>
    public void BuyButton()
    {
    		refreshed = false;
    		// Index 0 passes with any non-negative Coins and writes Coins back unchanged, so in
    		// effect it only sets Character1.
    		if(skinIndex == 0 && ProtectedPrefs.GetInt("Coins") >= 0)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 1")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character1", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins"));
    		}
    		else if(skinIndex == 1 && ProtectedPrefs.GetInt("Coins") >= 10000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 2")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character2", 1);
				// The subtraction reads Coins again after the check above. Any coin amount at or
				// above the threshold stays non-negative, for example 10000 - 10000 = 0.
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 10000);
    		}
    		else if(skinIndex == 2 && ProtectedPrefs.GetInt("Coins") >= 25000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 3")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character3", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 25000);
    		}
    		else if(skinIndex == 3 && ProtectedPrefs.GetInt("Coins") >= 35000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 4")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character4", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 35000);
    		}
    		else if(skinIndex == 4 && ProtectedPrefs.GetInt("Coins") >= 50000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 5")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character5", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 50000);
    		}
    		else if(skinIndex == 5 && ProtectedPrefs.GetInt("Coins") >= 70000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 6")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character6", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 70000);
    		}
    		else if(skinIndex == 6 && ProtectedPrefs.GetInt("Coins") >= 90000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 7")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character7", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 90000);
    		}
    		else if(skinIndex == 7 && ProtectedPrefs.GetInt("Coins") >= 100000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 8")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character8", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 100000);
    		}
    		else if(skinIndex == 8 && ProtectedPrefs.GetInt("Coins") >= 115000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 9")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character9", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 115000);
    		}
    		else if(skinIndex == 9 && ProtectedPrefs.GetInt("Coins") >= 125000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 10")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character10", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 125000);
    		}
    		else if(skinIndex == 10 && ProtectedPrefs.GetInt("Coins") >= 135000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 11")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character11", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 135000);
    		}
    		else if(skinIndex == 11 && ProtectedPrefs.GetInt("Coins") >= 150000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 12")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character12", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 150000);
    		}
    		else if(skinIndex == 12 && ProtectedPrefs.GetInt("Coins") >= 199000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 13")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character13", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 199000);
    		}
    		else if(skinIndex == 13 && ProtectedPrefs.GetInt("Coins") >= 199000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 14")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character14", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 199000);
    		}
    		else if(skinIndex == 14 && ProtectedPrefs.GetInt("Coins") >= 199000)
    		{
				googleAnalytics.LogEvent(new EventHitBuilder()
				.SetEventCategory("Character 15")
				.SetEventAction("Unlocked") );
				ProtectedPrefs.SetInt("Character15", 1);
				ProtectedPrefs.SetInt("Coins", ProtectedPrefs.GetInt("Coins") - 199000);
    		}
    }

   /// <summary>
   /// Stores Player = skinIndex + 1 for indexes 1 to 14. Index 0, and any value outside 1..14,
   /// stores 1. It does not read the Character flag; Update shows selectBtn only for owned skins.
   /// The live models keep their old texture here until Check runs on isMenuOff or Escape. The
   /// cleared refreshed flag changes the button text to "Selected" on the next Update.
   /// </summary>
   public void SelectButton()
   {
   		refreshed = false;
   			if(skinIndex == 1)
    		{
				ProtectedPrefs.SetInt("Player", 2);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 2)
    		{
				ProtectedPrefs.SetInt("Player", 3);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 3)
    		{
				ProtectedPrefs.SetInt("Player", 4);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 4)
    		{
				ProtectedPrefs.SetInt("Player", 5);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 5)
    		{
				ProtectedPrefs.SetInt("Player", 6);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 6)
    		{
				ProtectedPrefs.SetInt("Player", 7);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 7)
    		{
				ProtectedPrefs.SetInt("Player", 8);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 8)
    		{
				ProtectedPrefs.SetInt("Player", 9);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 9)
    		{
				ProtectedPrefs.SetInt("Player", 10);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 10)
    		{
				ProtectedPrefs.SetInt("Player", 11);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 11)
    		{
				ProtectedPrefs.SetInt("Player", 12);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 12)
    		{
				ProtectedPrefs.SetInt("Player", 13);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 13)
    		{
				ProtectedPrefs.SetInt("Player", 14);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else if(skinIndex == 14)
    		{
				ProtectedPrefs.SetInt("Player", 15);
				selectBtn.GetComponent<Button>().IsActive();
    		}
    		else
    		{	
				ProtectedPrefs.SetInt("Player", 1);
				selectBtn.GetComponent<Button>().IsActive();
    		}
   }


    /// <summary>
    /// Turns on the preview and forces an immediate redraw at the current skinIndex. Only Start
    /// resets skinIndex, so the shop reopens at the last browsed skin.
    /// </summary>
    public void isMenuOn()
	{
		isMenu = true;
		refreshed = false;
	}

	 /// <summary>
	 /// Ends the preview and calls Check, so PlayerMesh drops the browsed texture and shows the
	 /// selected skin again. refreshed is not touched here, because isMenuOn clears it on the next
	 /// opening.
	 /// </summary>
	 public void isMenuOff()
	{
    	isMenu = false;
    	Check();
	}


	/// <summary>
	/// Hands the ad request to showRewardAd on a Menu component, which must be on the same
	/// GameObject or GetComponent returns nothing to call.
	/// </summary>
	public void RewardVideo()
    {
        gameObject.GetComponent<Menu>().showRewardAd();
    }

    /// <summary>
    /// Only Finished grants a reward, through ADFinish. Skipped and Failed just log and leave the
    /// reward button and Coins unchanged.
    /// </summary>
    public void HandleShowResult(ShowResult result) {
		switch (result) {
		case ShowResult.Finished:

				StartCoroutine(ADFinish());

			break;
		case ShowResult.Skipped:

			Debug.Log("The ad was skipped before reaching the end.");

			break;
		case ShowResult.Failed:

			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	/// <summary>
	/// Random.Range with integer arguments excludes the upper bound, so countG is 0 to 5. Each of
	/// the six bonuses (150, 100, 250, 300, 500 or 1500 gold) is equally likely, and its message is
	/// set before any waiting.
	/// </summary>
	IEnumerator ADFinish()
	{
		int countG = Random.Range(0,6);
		int goldBonus = 0;
		switch(countG)
			{
				case 0:
				goldBonus = 150; rewardInfo.text = "You won 150 gold!"; 
				break;
				case 1:
				goldBonus = 100; rewardInfo.text = "You won 100 gold!"; 
				break;
				case 2:
				goldBonus = 250; rewardInfo.text = "You won 250 gold!"; 
				break;
				case 3:
				goldBonus = 300; rewardInfo.text = "You won 300 gold!"; 
				break;
				case 4:
				goldBonus = 500; rewardInfo.text = "You won 500 gold!"; 
				break;
				case 5:
				goldBonus = 1500; rewardInfo.text = "You won 1500 gold!"; 
				break;
			}

		// The window appears at 1.7 s and hides at 4.7 s, and coins are added only after that.
		// Unity stops a coroutine when its GameObject is deactivated or destroyed, so leaving
		// before 4.7 s grants nothing.
		yield return new WaitForSeconds(1.7f);
		rewardWindow.SetActive(true);
		// AudiosManager.instance must exist in the scene when the window opens, or this call fails
		// before any coins are added.
		AudiosManager.instance.PlayingSound ("Push");
		yield return new WaitForSeconds(3);
		rewardWindow.SetActive(false);

		// The result is 0 or 1, and 1 hides the reward button. So after about half the rewards the
		// button stays hidden until another reward shows it, or until Start runs again in a scene
		// with the menu.
		int btnRandom = Random.Range(0,2);
		if(btnRandom != 1)
		{
			rewardButton.SetActive(true);
		}
		else
		{
			rewardButton.SetActive(false);
		}

		// The bonus is added to whatever Coins holds at this moment, so purchases made during the
		// wait are kept.
		ProtectedPrefs.SetInt("Coins",ProtectedPrefs.GetInt("Coins") + goldBonus);
		StopCoroutine(ADFinish ());
	}

	/// <summary>
	/// Runs the same timed reward sequence directly, without waiting for an ad result through
	/// HandleShowResult.
	/// </summary>
	public void ShowAdPanel()
	{
		StartCoroutine(ADFinish ());
	}
}
