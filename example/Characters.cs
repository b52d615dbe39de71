// The six characters: model prefabs (an Animator on the root, the body Renderer below),
// StoreManager's characterAndTexturesList (names, prices, skins, animator controllers) and
// AvatarAndImagesScript's avatar and skin sprites. Names meet the saved keys the code uses
// (Character:, CharacterPrice:, Price:<character><skin>).
using UnityEngine;
using B = Build;

public static class Characters {
	// Index order is the character id (voices, defaults player 0, goal 1, enemy 2).
	public static readonly string[] Names = { "Rocko", "Cindy", "Butch", "Ingrid", "Alvin", "Roxy" };

	public static readonly bool[] IsEnemy = { false, false, true, true, false, false };

	// 0 = owned from the start.
	public static readonly int[] Prices = { 0, 0, 0, 500, 750, 1000 };

	public static readonly string[][] Skins = {
		new[] { "Spots", "Detective", "Rocko-Bongo", "Dr.Love", "Blue Special" },
		new[] { "Pettit", "Pink Splash", "Cindy-Li", "Country", "Gothic" },
		new[] { "Tought", "Fancy", "#054154", "El Butcho", "Ballet" },
		new[] { "Security Girl", "Officer", "Nilo Queen", "Babydoll", "Crystal Blue" },
		new[] { "Savage", "Love Beast", "Genie", "Matador", "Blinky" },
		new[] { "Arlequin", "roxy pie", "Waves", "Kung Roxy" },
	};

	// The first skin of each character is free, the others cost coins.
	public static readonly int[] SkinPrices = { 0, 100, 150, 200, 300 };

	// The most skins a character has (the store's Skin1..SkinN buttons).
	public const int MaxSkins = 5;

	static GameObject[] models;

	// The model prefab of character i: Animator on the root, the body Renderer on a child.
	public static GameObject Model (int i) {
		if (models == null || models[i] == null) {
			if (models == null)
				models = new GameObject[Names.Length];
			GameObject root = B.Prefab(Names[i]);
			B.Animator(root, true, Names[i] + "Controller");
			GameObject body = B.Obj(Names[i] + "Body", root.transform);
			body.AddComponent<MeshRenderer>();
			models[i] = root;
		}
		return models[i];
	}

	// The lengths of the controllers' states whose length the scripts wait for (the turn, the
	// spike death, the enemy's flip).
	public static void SetClipLengths () {
		Host.SetClipLength("Player_Rotate", 0.5f);
		Host.SetClipLength("Player_Spike", 1f);
		Host.SetClipLength("Enemy_Flip", 0.5f);
	}

	// Forget the prefabs (Setup rebuilds everything after Host.Reset).
	public static void Reset () {
		models = null;
	}

	public static StoreManager.TexturesListForCharacter[] StoreList () {
		StoreManager.TexturesListForCharacter[] list = new StoreManager.TexturesListForCharacter[Names.Length];
		for (int i = 0; i < Names.Length; i++) {
			StoreManager.TexturesListForCharacter item = new StoreManager.TexturesListForCharacter();
			item.isEnemy = IsEnemy[i];
			item.character = Model(i);
			item.price = Prices[i];
			item.matArray = new Texture[Skins[i].Length];
			item.texturePrice = new int[Skins[i].Length];
			for (int s = 0; s < Skins[i].Length; s++) {
				item.matArray[s] = B.Texture(Skins[i][s]);
				item.texturePrice[s] = SkinPrices[s];
			}
			item.CharAnimator = B.Controller(Names[i] + "Controller");
			list[i] = item;
		}
		return list;
	}

	public static AvatarAndImagesScript.SpritesListForCharacter[] StoreSprites () {
		AvatarAndImagesScript.SpritesListForCharacter[] list = new AvatarAndImagesScript.SpritesListForCharacter[Names.Length];
		for (int i = 0; i < Names.Length; i++) {
			AvatarAndImagesScript.SpritesListForCharacter item = new AvatarAndImagesScript.SpritesListForCharacter();
			item.avatar = B.Sprite(Names[i] + "Avatar");
			item.skinSprites = new Sprite[Skins[i].Length];
			for (int s = 0; s < Skins[i].Length; s++)
				item.skinSprites[s] = B.Sprite(Names[i] + " " + Skins[i][s]);
			list[i] = item;
		}
		return list;
	}
}
