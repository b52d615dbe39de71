/*
 * Holds the inspector-configured characters with their skin textures and prices. It mirrors
 * ownership flags and prices into SaveProgressManager under string keys built from the character
 * name and, for skins, the texture name. updatePlayerPrefsStore writes missing keys with defaults
 * and otherwise replaces the in-memory prices with the saved ones, so the price getters return
 * saved values only after it has run. The remaining methods are index-based getters, a wrapping
 * character selector (ChageCharacter) and purchase helpers that write back to the save store.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// One entry per character. texturePrice[i] is the price of matArray[i], so the two arrays must
    /// be the same length. GetSkinsNumber reads texturePrice.Length, while the skin name and
    /// texture getters index matArray.
    /// </summary>
    [Serializable]
    public class TexturesListForCharacter 
    {
        public bool isEnemy;
        public GameObject character;
        public int price;
        public int [] texturePrice;
        public Texture[] matArray;
        public RuntimeAnimatorController CharAnimator;
    }

    public TexturesListForCharacter[] characterAndTexturesList;
    
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

	/// <summary>
	/// These three getters read fixed list slots 0, 1 and 2. They throw if the list or that entry's
	/// matArray is too short for the index.
	/// </summary>
	public Texture getRocoSkin (int i)
	{
		return characterAndTexturesList[0].matArray [i];
	}

	public Texture getCindySkin (int i)
	{
		return characterAndTexturesList[1].matArray [i];
	}

	public Texture getButchSkin (int i)
	{
		return characterAndTexturesList[2].matArray [i];
	}

    public void updatePlayerPrefsStore()
    {
        foreach (TexturesListForCharacter item in characterAndTexturesList)
        {
            // The ownership flag is written as 0 only when missing, so an existing saved value is
            // never overwritten here.
            if (!SaveProgressManager._instance.ExistKey("Character:" + item.character.name))
            {
                SaveProgressManager._instance.SaveInt("Character:" + item.character.name, 0);
            }

            // On the first run the inspector price is saved. After that, the saved price replaces
            // item.price, so a character bought earlier (saved as 0) stays at 0.
            if (!SaveProgressManager._instance.ExistKey("CharacterPrice:" + item.character.name))
            {
                SaveProgressManager._instance.SaveInt("CharacterPrice:" + item.character.name, item.price);
            }
            else
            {
                item.price = SaveProgressManager._instance.LoadInt("CharacterPrice:" + item.character.name);
            }

            for (int i = 0; i < item.matArray.Length; i++)
            {
                // Skin keys join the character and texture names with no separator. For example,
                // character "A" with skin "Red" gives "Skin:ARed".
                if (!SaveProgressManager._instance.ExistKey("Skin:" + item.character.name + item.matArray[i].name))
                {
                    SaveProgressManager._instance.SaveInt("Skin:" + item.character.name + item.matArray[i].name, 0);
                }

                if (!SaveProgressManager._instance.ExistKey("Price:" + item.character.name + item.matArray[i].name ))
                {
                    // texturePrice is indexed in step with matArray here and throws if it is
                    // shorter.
                    SaveProgressManager._instance.SaveInt("Price:" + item.character.name + item.matArray[i].name, item.texturePrice[i] );
                }else
                {
                    item.texturePrice[i] = SaveProgressManager._instance.LoadInt("Price:" + item.character.name + item.matArray[i].name);
                }
            }
        }

        //default values
        if (!SaveProgressManager._instance.ExistKey("SelectedPlayer"))
        {
            //Roco
            SaveProgressManager._instance.SaveInt("SelectedPlayer", 0);

            //Cindy
            SaveProgressManager._instance.SaveInt("SelectedGoal",1);

            //BuchWilds
            SaveProgressManager._instance.SaveInt("SelectedEnemy",2);

            // All six selection and skin defaults depend on the SelectedPlayer key alone. They are
            // written only when that key is absent, and every skin index starts at 0.
            SaveProgressManager._instance.SaveInt("PlayerSkin",0);

            SaveProgressManager._instance.SaveInt("GoalSkin", 0);

            SaveProgressManager._instance.SaveInt("EnemySkin", 0);

        }
    }

    public string getName(int chara)
    {
        return characterAndTexturesList[chara].character.name;
    }

    public int GetSkinsNumber(int chara)
    {
        return characterAndTexturesList[chara].texturePrice.Length;
    }

    public string GetNameSkin(int skin,int chara)
    {
        return characterAndTexturesList[chara].matArray[skin].name;
    }

    public int GetPriceSkin(int skin, int chara)
    {
        return characterAndTexturesList[chara].texturePrice[skin];
    }

    public void UpdateSkinPrice(int chara, int skin,int value)
    {
        characterAndTexturesList[chara].texturePrice[skin] = value;
        // The key is built in the same "Price:" + character + texture layout that
        // updatePlayerPrefsStore reads back.
        SaveProgressManager._instance.SaveInt("Price:" + characterAndTexturesList[chara].character.name + characterAndTexturesList[chara].matArray[skin].name, 0, true);
        Debug.Log("Price:" + characterAndTexturesList[chara].character.name + characterAndTexturesList[chara].matArray[skin].name);
    }

    /// <summary>
    /// Steps by forwardBack from chara and wraps at both ends. For example, with 4 entries, chara 3
    /// and forwardBack 1 gives 4, which wraps to 0. The wrap only catches -1 and Length, so the
    /// step must be +1 or -1. At least one entry must match the mode, or the loop never ends.
    /// </summary>
    public int ChageCharacter(int forwardBack,int storeMode,int chara)
    {
        int index = chara;
        bool find = false;

        while (!find)
        {
            index += forwardBack;

            if (index == -1)
            {
                index = characterAndTexturesList.Length - 1;
            }
            if (index == characterAndTexturesList.Length)
            {
                index = 0;
            }

            // storeMode 2 looks for enemy entries; every other mode looks for non-enemy ones.
            // Starting from chara, the first match in the step direction is returned.
            if (!characterAndTexturesList[index].isEnemy && storeMode != 2)
            {
                find = true;
            }
            if (characterAndTexturesList[index].isEnemy && storeMode == 2)
            {
                find = true;
            }
        }
        return index;
    }

    public RuntimeAnimatorController GetAnimatorChar(int chara)
    {
        return characterAndTexturesList[chara].CharAnimator;
    }

    public int getCharPrice(int chara)
    {
        return characterAndTexturesList[chara].price;
    }

    public void PurchaseChar(int chara, int price)
    {
        // A price of 0 is how ownership is stored. The amount charged is the price argument, not
        // the entry's price.
        characterAndTexturesList[chara].price = 0;
        SaveProgressManager._instance.SaveInt("CharacterPrice:" + characterAndTexturesList[chara].character.name, 0, GameManager._instance.saveOnCloud);

        int coins = SaveProgressManager._instance.LoadInt("COINS");
        coins -= price;
        // For example, 500 saved coins and a price of 200 store 300. The cloud flag is taken from
        // GameManager.
        SaveProgressManager._instance.SaveInt("COINS", coins, GameManager._instance.saveOnCloud);
    }

}
