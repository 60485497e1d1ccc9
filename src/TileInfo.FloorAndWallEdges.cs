/*
 * Handles the tile and collider work around floors and walls: conveyor belt frames, wall-top and
 * border tiles on numbered layers of tilemapWallTops, floor variant choice, and wall collider and
 * light-obstacle tweaks. StartConveyorBelts must finish collecting belts into conveyorBeltList
 * before SetConveyorBelt can animate them; each SetConveyorBelt call then advances the shared
 * conveyorBeltPosition counter. The wall-top setters read wallMaterialOffsetTop from tileArray,
 * and setWallTop stores the raw tile number that isWallFront later reads for the cell below.
 * Physics2D point queries at cell coordinates times 0.64 find wall colliders, reusing the
 * hitsAlloc buffers instead of allocating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class TileInfo : MonoBehaviour
{
	IEnumerator StartConveyorBelts()
	{
		// Bound used for both axes; both loops stop one short of it, so with levelSizeAxis 2 this
		// is 31 and indices 0 to 30 are scanned.
		int tilesLength = (loadLevel.levelSizeAxis*16)-1;
		// Yields one frame at a time until gc.loadComplete is set, so tileArray is scanned only
		// after loading has finished.
		while (!gc.loadComplete)
        {
            yield return null;
        }
		for (int x= 0; x<tilesLength ; x++)
		{
			for (int y= 0; y<tilesLength; y++)
			{
				TileData partial = tileArray[x,y];

				if (partial.conveyorBelt)
				{
					// Stores the grid coordinates on the added entry, since SetConveyorBelt reads
					// posX and posY from the list rather than from tileArray.
					TileData ttd = partial;
					ttd.posX = x;
					ttd.posY = y;
					conveyorBeltList.Add(ttd);
				}
			}
		}
	}

	public void SetConveyorBelt()
	{
        for (int x=0; x<conveyorBeltList.Count; x++)
        {
                        int posX = conveyorBeltList[x].posX;
                        int posY = conveyorBeltList[x].posY;
                        string direction = conveyorBeltList[x].direction;
                        // Each direction owns an 8-frame strip of tile numbers: N counts up 608 to
                        // 615, S counts down 615 to 608, W counts up 616 to 623, and E counts down
                        // 623 to 616. With conveyorBeltPosition 3, N gets 611 and S gets 612. Any
                        // other direction string leaves the tile as it is.
                        switch (direction) 
                    {
                        case "N":
                            tilemapFloors3.SetTile(posX, posY, 0, (608+conveyorBeltPosition));
                            break;
                        
                        case "S":
                        tilemapFloors3.SetTile(posX, posY, 0, (615-conveyorBeltPosition));
                        break;
                        case "W":
                        tilemapFloors3.SetTile(posX, posY, 0, (616+conveyorBeltPosition));
                        break;
                        
						case "E":
                        tilemapFloors3.SetTile(posX, posY, 0, (623-conveyorBeltPosition));
                        break;
                    }
        }
        // Called once after the loop, after every belt tile for this frame has been set.
        tilemapFloors3.Build();
        // Advances the shared frame counter and wraps it to 0 on reaching 8, keeping the offsets
        // above within their strips.
        conveyorBeltPosition=(conveyorBeltPosition+1);
            if (conveyorBeltPosition>=8)
            {
                conveyorBeltPosition = 0;
            }
	}

	public void setShadow(int x, int y, int tileNum)
	{
		tilemapShadows.SetTile(x, y, 0, tileNum);
	}
	public void setWallTop(int x, int y, int tileNum)
	{	
		// The drawn number adds the material offset of the tile one row below, so y must be at
		// least 1. When dynamicWallTops is set, no tile is drawn here, but justSetWallTop and the
		// raw number are still recorded.
		if (!dynamicWallTops)
			tilemapWallTops.SetTile(x, y, 0, tileNum + tileArray[x,y-1].wallMaterialOffsetTop);

		justSetWallTop = true;
		// The number before the offset is kept so that isWallFront on the cell below can compare
		// it with that cell's material offset.
		tileArray[x,y].wallTileBeforeOffsetTop = tileNum;
	}

	public void setWallTopSameY(int x, int y, int tileNum)
	{	
		// Same as setWallTop, except the offset comes from this cell, and wallTileBeforeOffsetTop
		// is left unchanged.
		if (!dynamicWallTops)
			tilemapWallTops.SetTile(x, y, 0, tileNum + tileArray[x,y].wallMaterialOffsetTop);

		justSetWallTop = true;
	}

	public void setWallBorderN(int x, int y, borderType myType)
	{
		// The border setters act only when dynamicWallTops is set. Each one writes to its own
		// layer: N 1, S 2, E 3, W 4, SideE 5, SideW 6, OverN 7, OverS 8. None writes -1 to that
		// layer. Any borderType a setter has no case for leaves the layer untouched.
		if (dynamicWallTops)
		{
			int layerNum = 1;
			// North borders use indices 0 to 6 plus the offset of the tile below, in the order
			// All, M, ME, MW, E, W, EW.
			switch (myType)
			{
				case borderType.None:
				tilemapWallTops.SetTile(x, y, layerNum, -1);
				break;
	
				case borderType.All:
				tilemapWallTops.SetTile(x, y, layerNum, (tileArray[x, y-1].wallMaterialOffsetTop));
				break;

				case borderType.M:
				tilemapWallTops.SetTile(x, y, layerNum, (1 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;

				case borderType.ME:
				tilemapWallTops.SetTile(x, y, layerNum, (2 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;

				case borderType.MW:
				tilemapWallTops.SetTile(x, y, layerNum, (3 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;


				case borderType.E:
				tilemapWallTops.SetTile(x, y, layerNum, (4 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;


				case borderType.W:
				tilemapWallTops.SetTile(x, y, layerNum, (5 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;


				case borderType.EW:
				tilemapWallTops.SetTile(x, y, layerNum, (6 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
			}
		}
	}
	
	public void setWallBorderS(int x, int y, borderType myType)
	{
		if (dynamicWallTops)
		{
			int layerNum = 2;
			// South borders reuse the north order, shifted to indices 7 to 13.
			switch (myType)
			{
				case borderType.None:
				tilemapWallTops.SetTile(x, y, layerNum, -1);
				break;
	
				case borderType.All:
				tilemapWallTops.SetTile(x, y, layerNum, (7 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;

				case borderType.M:
				tilemapWallTops.SetTile(x, y, layerNum, (8 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;

				case borderType.ME:
				tilemapWallTops.SetTile(x, y, layerNum, (9 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;

				case borderType.MW:
				tilemapWallTops.SetTile(x, y, layerNum, (10 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;


				case borderType.E:
				tilemapWallTops.SetTile(x, y, layerNum, (11 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;


				case borderType.W:
				tilemapWallTops.SetTile(x, y, layerNum, (12 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;


				case borderType.EW:
				tilemapWallTops.SetTile(x, y, layerNum, (13 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
			}
		}
	}
	public void setWallBorderE(int x, int y, borderType myType)
	{
		if (dynamicWallTops)
		{
			int layerNum = 3;
			// East borders accept only MAll, MN and MS, mapped to 14, 15 and 16.
			switch (myType)
			{
				case borderType.None:
				tilemapWallTops.SetTile(x, y, layerNum, -1);
				break;
	
				case borderType.MS:
				tilemapWallTops.SetTile(x, y, layerNum, (16 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
	
				case borderType.MN:
				tilemapWallTops.SetTile(x, y, layerNum, (15 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
	
				case borderType.MAll:
				tilemapWallTops.SetTile(x, y, layerNum, (14 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
			}

		}
	}
	public void setWallBorderW(int x, int y, borderType myType)
	{
		if (dynamicWallTops)
		{
			int layerNum = 4;
			// West borders mirror the east ones at 21, 22 and 23.
			switch (myType)
			{
				case borderType.None:
				tilemapWallTops.SetTile(x, y, layerNum, -1);
				break;

				case borderType.MS:
				tilemapWallTops.SetTile(x, y, layerNum, (23 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;

				case borderType.MN:
				tilemapWallTops.SetTile(x, y, layerNum, (22 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;

				case borderType.MAll:
				tilemapWallTops.SetTile(x, y, layerNum, (21 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
			}
		}
	}
	public void setWallBorderSideE(int x, int y, borderType myType)
	{
		if (dynamicWallTops)
		{
			int layerNum = 5;
			// Only S draws here (index 29); every other type except None is ignored.
			switch (myType)
			{
				case borderType.None:
				tilemapWallTops.SetTile(x, y, layerNum, -1);
				break;
	
				case borderType.S:
				tilemapWallTops.SetTile(x, y, layerNum, (29 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
			}
		}
	}

	public void setWallBorderSideW(int x, int y, borderType myType)
	{
		if (dynamicWallTops)
		{
			int layerNum = 6;
			// The west side piece uses index 28 where the east one uses 29.
			switch (myType)
			{
				case borderType.None:
				tilemapWallTops.SetTile(x, y, layerNum, -1);
				break;
	
				case borderType.S:
				tilemapWallTops.SetTile(x, y, layerNum, (28 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
			}
		}
	}

	public void setWallOverN(int x, int y, borderType myType)
	{
		if (dynamicWallTops)
		{
			int layerNum = 7;
			// Over-north pieces map All, M, E and W to 35 through 38.
			switch (myType)
			{
				case borderType.None:
				tilemapWallTops.SetTile(x, y, layerNum, -1);
				break;
	
				case borderType.All:
				tilemapWallTops.SetTile(x, y, layerNum, (35 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
	
				case borderType.M:
				tilemapWallTops.SetTile(x, y, layerNum, (36 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
	
				case borderType.E:
				tilemapWallTops.SetTile(x, y, layerNum, (37 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
	
				case borderType.W:
				tilemapWallTops.SetTile(x, y, layerNum, (38 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
			}
		}
	}
	public void setWallOverS(int x, int y, borderType myType)
	{
		if (dynamicWallTops)
		{
			int layerNum = 8;
			// Over-south pieces use the same order at 42 through 45.
			switch (myType)
			{
				case borderType.None:
				tilemapWallTops.SetTile(x, y, layerNum, -1);
				break;
	
				case borderType.All:
				tilemapWallTops.SetTile(x, y, layerNum, (42 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
	
				case borderType.M:
				tilemapWallTops.SetTile(x, y, layerNum, (43 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
	
				case borderType.E:
				tilemapWallTops.SetTile(x, y, layerNum, (44 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
	
				case borderType.W:
				tilemapWallTops.SetTile(x, y, layerNum, (45 + tileArray[x, y-1].wallMaterialOffsetTop));
				break;
			}

		}
	}

	public void SetupFloorTile(int x, int y, int layerNum)
	{
		// On layer 4, organic tiles pick their variant from a 4-bit neighbour mask: N adds 1, W
		// adds 2, S adds 4, E adds 8. Organic neighbours to the north and east give 9. All four
		// neighbours are indexed, so x and y must not lie on the grid edge.
		if ((tileArray[x,y].organic) && (layerNum == 4))
		{
			int direction = 0; //0 is N, 1 is W 2 is S, 3 is E
				if (tileArray[x,y+1].organic)
				{
					direction+=1;
				}
				if (tileArray[x-1,y].organic)
				{
					direction+=2;
				}
				if (tileArray[x,y-1].organic)
				{
					direction+=4;
				}
				if (tileArray[x+1,y].organic)
				{
					direction+=8;
				}
				setFloor(x, y,direction, layerNum);
				return;
		}
		else  //start principal
		{
			// The centre cell is stored in the shared origX and origY fields before the eight
			// FloorExist probes.
			origX = x;
			origY = y;

			bool ne = FloorExist(x+1, y+1, tileExistType.SameType, layerNum);
			bool e = FloorExist(x+1, y, tileExistType.SameType, layerNum);
			bool se = FloorExist(x+1, y-1, tileExistType.SameType, layerNum);
			bool s = FloorExist(x, y-1, tileExistType.SameType, layerNum);
			bool sw = FloorExist(x-1, y-1, tileExistType.SameType, layerNum);
			bool w = FloorExist(x-1, y, tileExistType.SameType, layerNum);
			bool nw = FloorExist(x-1, y+1, tileExistType.SameType, layerNum);
			bool n = FloorExist(x, y+1, tileExistType.SameType, layerNum);
			bool allSides = s && w && n && e;

			// Order matters. Full surround gives 1. Outer corners, where a side and its two
			// neighbours are missing, give 10 to 13. With all four sides present but one diagonal
			// missing, the result is 6 to 9. A single missing side gives 2 to 5. Since any missing
			// side reaches one of the last four tests, every cell gets exactly one variant.
			if (ne && e && se && s && sw && w && nw && n)
			{
				setFloor(x, y, 1, layerNum);
			}
			else if (!ne && !e && !n)
			{
				setFloor(x, y, 10, layerNum);
			}
			else if (!w && !nw && !n)
			{
				setFloor(x, y, 11, layerNum);
			}
			else if (!e && !se && !s)
			{
				setFloor(x, y, 12, layerNum);
			}
			else if (!s && !sw && !w)
			{
				setFloor(x, y, 13, layerNum);
			}
			else if (!ne && allSides)
			{
				setFloor(x, y, 6, layerNum);
			}
			else if (!nw && allSides)
			{
				setFloor(x, y, 7, layerNum);
			}
			else if (!se && allSides)
			{
				setFloor(x, y, 8, layerNum);
			}
			else if (!sw && allSides)
			{
				setFloor(x, y, 9, layerNum);
			}
			else if (!n)
			{
				setFloor(x, y, 2, layerNum);
			}
			else if (!s)
			{
				setFloor(x, y, 3, layerNum);
			}
			else if (!e)
			{
				setFloor(x, y, 4, layerNum);
			}
			else if (!w)
			{
				setFloor(x, y, 5, layerNum);
			}
		}
	}   
     /// <summary>
     /// Compares the raw wall-top number of the cell above with this cell's wallMaterialOffset.
     /// Relative indices 0 to 19, 36, 37, 40, 41, 42, 43 and 45 to 61 count as a front. With offset
     /// 100, tile 140 returns true and 138 returns false.
     /// </summary>
     public bool isWallFront(int x, int y)
    {
        int blockOffset = tileArray[x,y].wallMaterialOffset;
		int tileNum = tileArray[x,y+1].wallTileBeforeOffsetTop;
		if ((tileNum >= blockOffset) && (tileNum <=(19+blockOffset))) //19 just a safe limit for non-invasive walls  
		{
			return(true);
		}
		else if ((tileNum == (36+blockOffset)) || //Alley Walls
				(tileNum == (37+blockOffset)) ||
				(tileNum == (40+blockOffset)) ||
				(tileNum == (41+blockOffset))
				)
		{
			return(true);
		}
		else if ((tileNum == (42+blockOffset)) || //Smaller Internal
				(tileNum == (43+blockOffset))
				)
		{
			return(true);
		}
		else if ((tileNum >= (45+blockOffset)) && (tileNum <= (61+blockOffset)))
		{
			return(true);
		}
		return(false);
    }

public void SetWallNearFrontY(int x, int y)
{
 		// Looks for wall colliders one cell below. Only as many hits as hitsAlloc can hold are
 		// returned.
 		int size =  Physics2D.OverlapPointNonAlloc(new Vector2(x*.64f, (y-1)*.64f), hitsAlloc); 
		for (int x21=0; x21<size; x21++)
		{
			Collider2D hitCollider = hitsAlloc[x21];
			if (hitCollider.CompareTag("Wall"))
			{
				BoxCollider2D bol = hitCollider.GetComponent<BoxCollider2D>();
				// Colliders with positive height are resized by looking two and three cells
				// further down for more wall, after door tiles in tileArray have cleared those
				// flags.
				if (bol.size.y > 0)
				{
					bool moreWallFront = false;
					bool moreWallBack = false;
					int size2 =  Physics2D.OverlapPointNonAlloc(new Vector2(x*.64f, (y-2f)*.64f), hitsAlloc2); 
					for (int x22=0; x22<size2; x22++)
					{
						Collider2D hitCollider2 = hitsAlloc2[x22];
						if (hitCollider2.CompareTag("Wall"))
						{
							moreWallFront = true;
						}
					}

					size2 =  Physics2D.OverlapPointNonAlloc(new Vector2(x*.64f, (y-3f)*.64f), hitsAlloc2); 
					for (int x23=0; x23<size2; x23++)
					{
						Collider2D hitCollider2 = hitsAlloc2[x23];
						if (hitCollider2.CompareTag("Wall"))
						{
							moreWallBack = true;
						}
					}

					// The door overrides are applied only for y above 3, which keeps y-3 at 1 or
					// more.
					if (y > 3)
					{
						if (tileArray[x, y-2].wallMaterial == wallMaterialType.Door)
						{
							moreWallFront = false;
						}
						if (tileArray[x, y-3].wallMaterial == wallMaterialType.Door)
						{
							moreWallBack = false;
						}
					}

					// A wall two cells down gives height 0.88 with offset 0.10; without one, the
					// result is 0.72 with 0.24, whatever moreWallBack holds.
					if ((moreWallBack == true) && (moreWallFront != false))
					{
						bol.size = new Vector2(bol.size.x, 0.88f);
						bol.offset = new Vector2(bol.offset.x, 0.10f);
					}
					else if ((moreWallBack == false) && (moreWallFront != false))
					{
						bol.size = new Vector2(bol.size.x, 0.88f);
						bol.offset = new Vector2(bol.offset.x, 0.10f);
					}
					else if ((moreWallBack == true) && (moreWallFront == false))
					{
						bol.size = new Vector2(bol.size.x, 0.72f);
						bol.offset = new Vector2(bol.offset.x, 0.24f);
					}
					else if ((moreWallBack == false) && (moreWallFront == false))
					{
						bol.size = new Vector2(bol.size.x, 0.72f);
						bol.offset = new Vector2(bol.offset.x, 0.24f);
					}
				}
				else if (bol.size.y == 0.44f) //Laser Door!
				{
					 bol.size = new Vector2(bol.size.x, bol.size.y+.2f);
					 bol.offset = new Vector2(bol.offset.x, 0.20f);
				} 

			}
			
		}

}

public void SetWallNearFrontY2(int x, int y, BoxCollider2D myBox)
{
 		// Checks the cell above for a wall collider whose height matches one of two exact values.
 		// A match shrinks the caller's box to 0.8 with offset 0.18.
 		int size =  Physics2D.OverlapPointNonAlloc(new Vector2(x*.64f, (y+1)*.64f), hitsAlloc); 
		for (int x21=0; x21<size; x21++)
		{
			Collider2D hitCollider = hitsAlloc[x21];
			if (hitCollider.CompareTag("Wall"))
			{
				BoxCollider2D bol = hitCollider.GetComponent<BoxCollider2D>();
				if ((bol.size.y == 0.48f) ||(bol.size.y == 0.32f)) //Check walls in front of us to see if there are any && is not laser door
				{
					 myBox.size = new Vector2(myBox.size.x, 0.8f);
					 myBox.offset = new Vector2(myBox.offset.x, 0.18f);
				} 

			}
			
		}

}
    
 public void DetermineDoorLightObstacle(int x, int y, BoxCollider2D myBox) //For lights near door - do after all wall tops placed, but only check y = door, y = wall top on top of door. 
{
   
     bool frontSet = false;
     bool leftSet = false;
     bool rightSet = false;
    // The key is added before any probing, so a second call for the same cell returns at once.
    if (doorLightObstacles.Contains((x.ToString() + y.ToString())))    //To avoid doing a door twice when we loop through the door pieces themselves
    {
        return;
    }
    doorLightObstacles.Add(x.ToString() + y.ToString());

   
    //Front
     int size =  Physics2D.OverlapPointNonAlloc(new Vector2(x*.64f, (y+1)*.64f), hitsAlloc); 
	for (int l=0; l<size; l++)
	{
			Collider2D hitCollider = hitsAlloc[l];
			if (hitCollider.CompareTag("Wall"))
			{
				frontSet = true;
			}
	}

    //Right
      size =  Physics2D.OverlapPointNonAlloc(new Vector2((x+1)*.64f, (y)*.64f), hitsAlloc); 
	for (int l=0; l<size; l++)
	{
			Collider2D hitCollider = hitsAlloc[l];
			if (hitCollider.CompareTag("Wall"))
			{
				rightSet = true;
			}

	}

    //Left
      size =  Physics2D.OverlapPointNonAlloc(new Vector2((x-1)*.64f, (y)*.64f), hitsAlloc); 
	for (int l=0; l<size; l++)
	{
			Collider2D hitCollider = hitsAlloc[l];
			if (hitCollider.CompareTag("Wall"))
			{
				leftSet = true;
			}

	}

    // Only a wall in front, with neither side blocked, swaps the sprite of this cell's
    // LightObstacle child. The sprite is also moved down by 0.16 world units.
    if ((frontSet == true) && (rightSet == false) && (leftSet == false))    //Just change tiling
    {
                size =  Physics2D.OverlapPointNonAlloc(new Vector2(x*.64f, (y)*.64f), hitsAlloc); 
            	for (int l=0; l<size; l++)
            	{
            			Collider2D hitCollider = hitsAlloc[l];
            			if (hitCollider.CompareTag("Wall"))
            			{
                            // Walls without a LightObstacle child or SpriteRenderer fall into the
                            // empty catch and are skipped.
                            try{
                            SpriteRenderer sr = hitCollider.transform.Find("LightObstacle").GetComponent<SpriteRenderer>();
                            sr.sprite = LightObstacleNearDoor;
                            sr.transform.position = new Vector3(sr.transform.position.x, sr.transform.position.y-.16f, sr.transform.position.z);
                            }
                            catch
                            {
                            }
            			}
            
            	}
    }

}

}
