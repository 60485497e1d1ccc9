using System.Linq;
using UnityEngine;
using Xunit;

// A hit object's sprite flash, and a wall broken by a thrown grenade, on the objects of a started level.
public class PlayfieldTests : GameTest
{
	// A hit on an object flashes its sprite's overlay in the flash colour, which clears when the flash ends.
	[Fact]
	public void DamagedObjectFlashesItsSprite()
	{
		StartFirstFloor();
		ObjectReal table = gc.objectRealList.First(o => o.objectName == "Table");
		table.Damage(gc.playerAgent);
		Assert.True(table.objectSprite.flashTime > 0f);
		Assert.Equal((Color)gc.flashColor, table.objectSprite.sprH.color);
		EngineLoop.RunFrames(60);
		Assert.Equal(0f, table.objectSprite.flashTime);
		Assert.Equal(table.objectSprite.clearColor, table.objectSprite.sprH.color);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The soldier starts with grenades: one is thrown at the nearest wall within its reach that an explosion breaks.
	[Fact]
	public void GrenadeThrownAtAWallExplodesAndBreaksIt()
	{
		StartHomeBase();
		GameController homeBase = gc;
		Click("CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (1.2)");
		WaitForLevel(homeBase);
		Agent player = gc.playerAgent;
		Do("action:SelectNextK", 10);
		Do("action:SelectNextK", 10);
		Assert.Equal("Grenade", player.inventory.equippedWeapon.invItemName);

		TileInfo tiles = gc.tileInfo;
		int wx = -1, wy = -1;
		float nearest = player.inventory.equippedWeapon.throwDistance;
		for (int x = 0; x < tiles.tileArray.GetLength(0); x++)
			for (int y = 0; y < tiles.tileArray.GetLength(1); y++)
			{
				float d = Vector2.Distance(new Vector2(x, y) * 0.64f, player.tr.position);
				wallMaterialType material = tiles.tileArray[x, y].wallMaterial;
				if (d < nearest && tiles.WallExist(x, y) && (material == wallMaterialType.Normal || material == wallMaterialType.Wood))
				{
					nearest = d;
					wx = x;
					wy = y;
				}
			}
		// The floor's first two seconds pass, as they do in the Player while the texts settle after the slot's click.
		EngineLoop.RunFrames(120);
		PointAt(new Vector2(wx, wy) * 0.64f);
		Do("action:AttackK", 0);
		RunUntil(() => !tiles.WallExist(wx, wy), 180);

		Assert.True(tiles.tileArray[wx, wy].destroyedWall);
		Assert.False(tiles.WallExist(wx, wy));
		Assert.Equal(0, Errors.Exceptions);
	}
}
