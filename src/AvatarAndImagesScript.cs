using UnityEngine;
using System;

/// <summary>
/// Store images per character, indexed like StoreManager.characterAndTexturesList: the avatar and
/// one sprite per skin, in the order of that character's matArray.
/// </summary>
public class AvatarAndImagesScript : MonoBehaviour {

	[Serializable]
	public class SpritesListForCharacter
	{
		public Sprite avatar;
		public Sprite[] skinSprites;
	}

	public SpritesListForCharacter[] characterSprites;

	public Sprite getSprite (int chara, int skin) {
		return characterSprites [chara].skinSprites [skin];
	}

	public Sprite getAvatar (int chara) {
		return characterSprites [chara].avatar;
	}
}
