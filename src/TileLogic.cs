/*
 * Picks the wall and shadow tile pieces for one grid cell from which of its eight neighbours hold
 * walls, and writes the choices through the TileInfo component that Awake fetches from the
 * GameController's scriptObject. SetupWalls reads the neighbours with WallExist and SameType, then
 * runs five decision blocks one after another. Each block writes a wall index at (x, y), plus a
 * top index, four borders and two overlays at (x, y + 1), and a later block that matches
 * overwrites what an earlier one wrote. setupWallNearDoor rewrites those settings from the top
 * index already stored above the wall and a nearDoor code. SetupShadows applies the same kind of
 * neighbour test with the Shadow kind and writes shadow indices to the cells right of, upper right
 * of and above the wall.
 */
using UnityEngine;

/// <summary>
/// Holds no tile data of its own. Every result goes into TileInfo through ti, so the setup methods
/// rely on ti being set, which Awake does.
/// </summary>
public class TileLogic : MonoBehaviour
{
    /// <summary>
    /// GameController singleton read from the static GameController.gameController; it is used only
    /// in Awake, to reach scriptObject.
    /// </summary>
    GameController gc;
    /// <summary>
    /// TileInfo on the controller's scriptObject, and the target of every read and write below. It
    /// is public, but Awake replaces whatever was assigned before it ran.
    /// </summary>
    public TileInfo ti;
    /// <summary>
    /// Runs once per instance, before Start. GameController.gameController must already be set at
    /// this point, or reading scriptObject throws a NullReferenceException.
    /// </summary>
    void Awake()
    {
        gc = GameController.gameController;
        // If scriptObject carries no TileInfo, GetComponent returns null and every later setup
        // call fails on ti.
        ti = gc.scriptObject.GetComponent<TileInfo>();
    }

    void Start()
    {

    }

    /// <summary>
    /// Chooses the piece for the wall at (x, y) and for its top at (x, y + 1) from which of the
    /// eight surrounding cells hold a wall of the same kind. Five blocks run in sequence: an
    /// else-if chain on right, left and up; a separate test for left plus up; a block that adds the
    /// upper diagonals; one for single lower diagonals; and a chain of full eight-neighbour
    /// patterns. Each block writes only when one of its branches matches, so the last block that
    /// matches decides the stored values.
    /// </summary>
    public void SetupWalls(int x, int y)
    {
        // Each flag is true when WallExist reports a same-type wall in that neighbour. Throughout,
        // y + 1 is treated as up and y - 1 as down.
        bool wallRight = ti.WallExist(x + 1, y, tileExistType.SameType);
        bool wallLeft = ti.WallExist(x - 1, y, tileExistType.SameType);
        bool wallUp = ti.WallExist(x, y + 1, tileExistType.SameType);
        bool wallDown = ti.WallExist(x, y - 1, tileExistType.SameType);
        // In the first block the lower diagonals are consulted only when wallDown is true. The
        // upper diagonals first appear in the third block.
        bool wallDownLeft = ti.WallExist(x - 1, y - 1, tileExistType.SameType);
        bool wallDownRight = ti.WallExist(x + 1, y - 1, tileExistType.SameType);
        bool wallUpLeft = ti.WallExist(x - 1, y + 1, tileExistType.SameType);
        bool wallUpRight = ti.WallExist(x + 1, y + 1, tileExistType.SameType);

        // First block: it has one branch for each combination of right, left and up except left
        // plus up without right, which the next block handles. Inside each branch, wallDown
        // separates the no-wall-below piece from the wall-below pieces, and where side walls exist
        // the lower diagonal on that side picks further.
        if ((!wallRight && !wallLeft && !wallUp))
        {
            if (!wallDown)
            {
                // setWall targets the wall cell itself, while every top, border and overlay setter
                // targets (x, y + 1), the cell above. No same-type neighbour on any side gives
                // wall 0 and top 0.
                ti.setWall(x, y, 0);
                ti.setWallTop(x, y + 1, 0);
                ti.setWallBorderN(x, y + 1, borderType.M);
                ti.setWallBorderS(x, y + 1, borderType.M);
                ti.setWallBorderE(x, y + 1, borderType.MS);
                ti.setWallBorderW(x, y + 1, borderType.MS);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.M);
            }
            else
            {
                // Isolated wall with a wall below gives wall 4 and top 20. Compared with the
                // branch above, only the S border changes, from M to None.
                ti.setWall(x, y, 4);
                ti.setWallTop(x, y + 1, 20);
                ti.setWallBorderN(x, y + 1, borderType.M);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.MS);
                ti.setWallBorderW(x, y + 1, borderType.MS);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.M);
            }
        }
        else if ((wallRight && wallLeft) && !wallUp)
        {
            if (!wallDown)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 1);
                ti.setWallBorderN(x, y + 1, borderType.All);
                ti.setWallBorderS(x, y + 1, borderType.All);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.All);
            }
            else if (wallDownRight)
            {
                ti.setWall(x, y, 5);
                ti.setWallTop(x, y + 1, 21);
                ti.setWallBorderN(x, y + 1, borderType.All);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.All);
            }
            else if (!wallDownRight && !wallDownLeft)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 41);
                ti.setWallBorderN(x, y + 1, borderType.All);
                ti.setWallBorderS(x, y + 1, borderType.EW);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.All);
            }
        }
        else if (wallRight && !wallLeft && !wallUp)
        {
            if (!wallDown)
            {
                ti.setWall(x, y, 2);
                ti.setWallTop(x, y + 1, 2);
                ti.setWallBorderN(x, y + 1, borderType.ME);
                ti.setWallBorderS(x, y + 1, borderType.ME);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.MS);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.E);
            }
            else if (wallDownRight)
            {
                ti.setWall(x, y, 6);
                ti.setWallTop(x, y + 1, 22);
                ti.setWallBorderN(x, y + 1, borderType.ME);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.MS);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.E);
            }
            else
            {
                ti.setWall(x, y, 2);
                ti.setWallTop(x, y + 1, 42);
                ti.setWallBorderN(x, y + 1, borderType.ME);
                ti.setWallBorderS(x, y + 1, borderType.E);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.MS);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.E);
            }
        }
        else if (!wallRight && wallLeft && !wallUp)
        {
            if (!wallDown)
            {
                ti.setWall(x, y, 3);
                ti.setWallTop(x, y + 1, 3);
                ti.setWallBorderN(x, y + 1, borderType.MW);
                ti.setWallBorderS(x, y + 1, borderType.MW);
                ti.setWallBorderE(x, y + 1, borderType.MS);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.W);
            }
            else if (wallDownLeft)
            {
                ti.setWall(x, y, 7);
                ti.setWallTop(x, y + 1, 23);
                ti.setWallBorderN(x, y + 1, borderType.MW);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.MS);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.W);
            }
            else
            {
                ti.setWall(x, y, 3);
                ti.setWallTop(x, y + 1, 43);
                ti.setWallBorderN(x, y + 1, borderType.MW);
                ti.setWallBorderS(x, y + 1, borderType.W);
                ti.setWallBorderE(x, y + 1, borderType.MS);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.W);
            }
        }
        else if (!wallRight && !wallLeft && wallUp)
        {
            if (!wallDown)
            {
                ti.setWall(x, y, 0);
                ti.setWallTop(x, y + 1, 8);
                ti.setWallBorderN(x, y + 1, borderType.None);
                ti.setWallBorderS(x, y + 1, borderType.M);
                ti.setWallBorderE(x, y + 1, borderType.MAll);
                ti.setWallBorderW(x, y + 1, borderType.MAll);
                ti.setWallOverN(x, y + 1, borderType.M);
                ti.setWallOverS(x, y + 1, borderType.M);
            }
            else
            {
                ti.setWall(x, y, 4);
                ti.setWallTop(x, y + 1, 28);
                ti.setWallBorderN(x, y + 1, borderType.None);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.MAll);
                ti.setWallBorderW(x, y + 1, borderType.MAll);
                ti.setWallOverN(x, y + 1, borderType.M);
                ti.setWallOverS(x, y + 1, borderType.M);
            }
        }
        else if ((wallRight && wallLeft) && wallUp)
        {
            if (!wallDown)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 9);
                ti.setWallBorderN(x, y + 1, borderType.None);
                ti.setWallBorderS(x, y + 1, borderType.All);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.All);
                ti.setWallOverS(x, y + 1, borderType.All);
            }
            else if (wallDownRight)
            {
                ti.setWall(x, y, 5);
                ti.setWallTop(x, y + 1, 29);
                ti.setWallBorderN(x, y + 1, borderType.None);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.All);
                ti.setWallOverS(x, y + 1, borderType.All);
            }
            else if (!wallDownRight && !wallDownLeft)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 45);
                ti.setWallBorderN(x, y + 1, borderType.None);
                ti.setWallBorderS(x, y + 1, borderType.EW);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.All);
                ti.setWallOverS(x, y + 1, borderType.All);
            }
        }
        else if (wallRight && !wallLeft)
        {

            if (wallUp)
            {
                if (!wallDown)
                {
                    ti.setWall(x, y, 2);
                    ti.setWallTop(x, y + 1, 10);
                    ti.setWallBorderN(x, y + 1, borderType.None);
                    ti.setWallBorderS(x, y + 1, borderType.ME);
                    ti.setWallBorderE(x, y + 1, borderType.None);
                    ti.setWallBorderW(x, y + 1, borderType.MAll);
                    ti.setWallOverN(x, y + 1, borderType.E);
                    ti.setWallOverS(x, y + 1, borderType.E);
                }
                else if (wallDownRight)
                {
                    ti.setWall(x, y, 6);
                    ti.setWallTop(x, y + 1, 30);
                    ti.setWallBorderN(x, y + 1, borderType.None);
                    ti.setWallBorderS(x, y + 1, borderType.None);
                    ti.setWallBorderE(x, y + 1, borderType.None);
                    ti.setWallBorderW(x, y + 1, borderType.MAll);
                    ti.setWallOverN(x, y + 1, borderType.E);
                    ti.setWallOverS(x, y + 1, borderType.E);
                }
                else
                {
                    ti.setWall(x, y, 2);
                    ti.setWallTop(x, y + 1, 46);
                    ti.setWallBorderN(x, y + 1, borderType.None);
                    ti.setWallBorderS(x, y + 1, borderType.E);
                    ti.setWallBorderE(x, y + 1, borderType.None);
                    ti.setWallBorderW(x, y + 1, borderType.MAll);
                    ti.setWallOverN(x, y + 1, borderType.E);
                    ti.setWallOverS(x, y + 1, borderType.E);
                }
            }

        }

        // Separate if, outside the chain above. It covers left and up without right, the one
        // combination the first block has no branch for, so it never overwrites a first-block
        // result.
        if (!wallRight)
        {

            if (wallLeft)
            {
                if (wallUp)
                {
                    if (!wallDown)
                    {
                        ti.setWall(x, y, 3);
                        ti.setWallTop(x, y + 1, 11);
                        ti.setWallBorderN(x, y + 1, borderType.None);
                        ti.setWallBorderS(x, y + 1, borderType.MW);
                        ti.setWallBorderE(x, y + 1, borderType.MAll);
                        ti.setWallBorderW(x, y + 1, borderType.None);
                        ti.setWallOverN(x, y + 1, borderType.W);
                        ti.setWallOverS(x, y + 1, borderType.W);

                    }
                    else if (wallDownLeft)
                    {
                        ti.setWall(x, y, 7);
                        ti.setWallTop(x, y + 1, 31);
                        ti.setWallBorderN(x, y + 1, borderType.None);
                        ti.setWallBorderS(x, y + 1, borderType.None);
                        ti.setWallBorderE(x, y + 1, borderType.MAll);
                        ti.setWallBorderW(x, y + 1, borderType.None);
                        ti.setWallOverN(x, y + 1, borderType.W);
                        ti.setWallOverS(x, y + 1, borderType.W);
                    }
                    else
                    {
                        ti.setWall(x, y, 3);
                        ti.setWallTop(x, y + 1, 47);
                        ti.setWallBorderN(x, y + 1, borderType.None);
                        ti.setWallBorderS(x, y + 1, borderType.W);
                        ti.setWallBorderE(x, y + 1, borderType.MAll);
                        ti.setWallBorderW(x, y + 1, borderType.None);
                        ti.setWallOverN(x, y + 1, borderType.W);
                        ti.setWallOverS(x, y + 1, borderType.W);
                    }
                }
            }

        }
        // Third block: every branch requires a wall above, and the upper diagonals refine the
        // first two blocks' results. With both side walls and neither upper diagonal, the tops
        // become 13 (nothing below), 33 (wall below and lower right) or 49 (any other wall-below
        // case). With both upper diagonals present, no branch here matches and the earlier result
        // stands.
        if (((wallRight && wallLeft) && wallUp) && (!wallUpRight && !wallUpLeft))
        {
            if (!wallDown)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 13);
                ti.setWallBorderN(x, y + 1, borderType.EW);
                ti.setWallBorderS(x, y + 1, borderType.All);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallBorderW(x, y + 1, borderType.MN);
                ti.setWallOverN(x, y + 1, borderType.M);
                ti.setWallOverS(x, y + 1, borderType.All);
            }
            else if (wallDownRight)
            {
                ti.setWall(x, y, 5);
                ti.setWallTop(x, y + 1, 33);
                ti.setWallBorderN(x, y + 1, borderType.EW);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallBorderW(x, y + 1, borderType.MN);
                ti.setWallOverN(x, y + 1, borderType.M);
                ti.setWallOverS(x, y + 1, borderType.All);
            }
            else
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 49);
                ti.setWallBorderN(x, y + 1, borderType.EW);
                ti.setWallBorderS(x, y + 1, borderType.EW);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallBorderW(x, y + 1, borderType.MN);
                ti.setWallOverN(x, y + 1, borderType.M);
                ti.setWallOverS(x, y + 1, borderType.EW);
            }
        }
        else if ((wallRight && !wallLeft) && wallUp && (!wallUpRight && !wallUpLeft))
        {
            if (!wallDown)
            {
                ti.setWall(x, y, 2);
                ti.setWallTop(x, y + 1, 14);
                ti.setWallBorderN(x, y + 1, borderType.E);
                ti.setWallBorderS(x, y + 1, borderType.ME);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallBorderW(x, y + 1, borderType.MAll);
                ti.setWallOverN(x, y + 1, borderType.M);
                ti.setWallOverS(x, y + 1, borderType.E);
            }
            else if (wallDownRight)
            {
                ti.setWall(x, y, 6);
                ti.setWallTop(x, y + 1, 34);
                ti.setWallBorderN(x, y + 1, borderType.E);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallBorderW(x, y + 1, borderType.MAll);
                ti.setWallOverN(x, y + 1, borderType.M);
                ti.setWallOverS(x, y + 1, borderType.E);
            }
            else
            {
                ti.setWall(x, y, 2);
                ti.setWallTop(x, y + 1, 50);
                ti.setWallBorderN(x, y + 1, borderType.E);
                ti.setWallBorderS(x, y + 1, borderType.E);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallBorderW(x, y + 1, borderType.MAll);
                ti.setWallOverN(x, y + 1, borderType.M);
                ti.setWallOverS(x, y + 1, borderType.E);
            }
        }
        else if ((!wallRight && wallLeft) && wallUp && (!wallUpRight && !wallUpLeft))
        {
            if (!wallDown)
            {
                ti.setWall(x, y, 3);
                ti.setWallTop(x, y + 1, 15);
                ti.setWallBorderN(x, y + 1, borderType.W);
                ti.setWallBorderS(x, y + 1, borderType.MW);
                ti.setWallBorderE(x, y + 1, borderType.MAll);
                ti.setWallBorderW(x, y + 1, borderType.MN);
                ti.setWallOverN(x, y + 1, borderType.M);
                ti.setWallOverS(x, y + 1, borderType.W);
            }
            else if (wallDownLeft)
            {
                ti.setWall(x, y, 7);
                ti.setWallTop(x, y + 1, 35);
                ti.setWallBorderN(x, y + 1, borderType.W);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.MAll);
                ti.setWallBorderW(x, y + 1, borderType.MN);
                ti.setWallOverN(x, y + 1, borderType.M);
                ti.setWallOverS(x, y + 1, borderType.W);
            }
            else
            {
                ti.setWall(x, y, 3);
                ti.setWallTop(x, y + 1, 51);
                ti.setWallBorderN(x, y + 1, borderType.W);
                ti.setWallBorderS(x, y + 1, borderType.W);
                ti.setWallBorderE(x, y + 1, borderType.MAll);
                ti.setWallBorderW(x, y + 1, borderType.MN);
                ti.setWallOverN(x, y + 1, borderType.M);
                ti.setWallOverS(x, y + 1, borderType.W);
            }
        }
        else if ((wallRight && wallLeft) && wallUp && (!wallUpRight && wallUpLeft))
        {
            if (!wallDown)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 18);
                ti.setWallBorderN(x, y + 1, borderType.E);
                ti.setWallBorderS(x, y + 1, borderType.All);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.W);
                ti.setWallOverS(x, y + 1, borderType.All);
            }
            else if (wallDownRight)
            {
                ti.setWall(x, y, 5);
                ti.setWallTop(x, y + 1, 38);
                ti.setWallBorderN(x, y + 1, borderType.E);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.W);
                ti.setWallOverS(x, y + 1, borderType.All);
            }
            else
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 54);
                ti.setWallBorderN(x, y + 1, borderType.E);
                ti.setWallBorderS(x, y + 1, borderType.E);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.W);
                ti.setWallOverS(x, y + 1, borderType.All);
            }
        }
        else if (wallRight)
        {
            if (wallLeft)
            {
                if (wallUp)
                {
                    if (wallUpRight && !wallUpLeft)
                    {
                        if (!wallDown)
                        {
                            ti.setWall(x, y, 1);
                            ti.setWallTop(x, y + 1, 19);
                            ti.setWallBorderN(x, y + 1, borderType.W);
                            ti.setWallBorderS(x, y + 1, borderType.All);
                            ti.setWallBorderE(x, y + 1, borderType.None);
                            ti.setWallBorderW(x, y + 1, borderType.MN);
                            ti.setWallOverN(x, y + 1, borderType.E);
                            ti.setWallOverS(x, y + 1, borderType.All);
                        }
                        else if (wallDownLeft)
                        {
                            ti.setWall(x, y, 5);
                            ti.setWallTop(x, y + 1, 39);
                            ti.setWallBorderN(x, y + 1, borderType.W);
                            ti.setWallBorderS(x, y + 1, borderType.None);
                            ti.setWallBorderE(x, y + 1, borderType.None);
                            ti.setWallBorderW(x, y + 1, borderType.MN);
                            ti.setWallOverN(x, y + 1, borderType.E);
                            ti.setWallOverS(x, y + 1, borderType.All);
                        }
                        else
                        {
                            ti.setWall(x, y, 1);
                            ti.setWallTop(x, y + 1, 55);
                            ti.setWallBorderN(x, y + 1, borderType.W);
                            ti.setWallBorderS(x, y + 1, borderType.W);
                            ti.setWallBorderE(x, y + 1, borderType.None);
                            ti.setWallBorderW(x, y + 1, borderType.MN);
                            ti.setWallOverN(x, y + 1, borderType.E);
                            ti.setWallOverS(x, y + 1, borderType.All);
                        }
                    }
                }
            }
        }
        // Fourth block: both side walls plus a wall below with exactly one lower diagonal. These
        // cases get their own pieces whatever the upper diagonals are: 56 and 57 without a wall
        // above, 58 and 59 with one. They override earlier results, including the third block's
        // 33, 38, 39, 49, 54 and 55.
        if ((wallRight && wallLeft && !wallUp) && wallDown && wallDownLeft && !wallDownRight)
        {
            ti.setWall(x, y, 2);
            ti.setWallTop(x, y + 1, 56);
            ti.setWallBorderN(x, y + 1, borderType.All);
            ti.setWallBorderS(x, y + 1, borderType.E);
            ti.setWallBorderE(x, y + 1, borderType.None);
            ti.setWallBorderW(x, y + 1, borderType.None);
            ti.setWallOverN(x, y + 1, borderType.None);
            ti.setWallOverS(x, y + 1, borderType.All);
        }
        else if ((wallRight && wallLeft && !wallUp) && wallDown && !wallDownLeft && wallDownRight)
        {
            ti.setWall(x, y, 3);
            ti.setWallTop(x, y + 1, 57);
            ti.setWallBorderN(x, y + 1, borderType.All);
            ti.setWallBorderS(x, y + 1, borderType.W);
            ti.setWallBorderE(x, y + 1, borderType.None);
            ti.setWallBorderW(x, y + 1, borderType.None);
            ti.setWallOverN(x, y + 1, borderType.None);
            ti.setWallOverS(x, y + 1, borderType.All);
        }
        else if ((wallRight && wallLeft && wallUp) && wallDown && wallDownLeft && !wallDownRight)
        {
            ti.setWall(x, y, 2);
            ti.setWallTop(x, y + 1, 58);
            ti.setWallBorderN(x, y + 1, borderType.None);
            ti.setWallBorderS(x, y + 1, borderType.E);
            ti.setWallBorderE(x, y + 1, borderType.None);
            ti.setWallBorderW(x, y + 1, borderType.None);
            ti.setWallOverN(x, y + 1, borderType.All);
            ti.setWallOverS(x, y + 1, borderType.All);
        }
        else if (wallRight && wallLeft && wallUp)
        {
            if (wallDown && !wallDownLeft)
            {
                if (wallDownRight)
                {
                    ti.setWall(x, y, 3);
                    ti.setWallTop(x, y + 1, 59);
                    ti.setWallBorderN(x, y + 1, borderType.None);
                    ti.setWallBorderS(x, y + 1, borderType.W);
                    ti.setWallBorderE(x, y + 1, borderType.None);
                    ti.setWallBorderW(x, y + 1, borderType.None);
                    ti.setWallOverN(x, y + 1, borderType.All);
                    ti.setWallOverS(x, y + 1, borderType.All);
                }
            }
        }
        // Last block: a single else-if chain in which every branch fixes all eight neighbours, so
        // only the first match applies. Here right, left, up, upper-left, wall below and
        // lower-left turn the fourth block's 58 into wall 2, top 54.
        if ((wallRight && wallLeft && wallUp) && (!wallUpRight && wallUpLeft) && wallDown && !wallDownRight && wallDownLeft)
        {
            ti.setWall(x, y, 2);
            ti.setWallTop(x, y + 1, 54);
            ti.setWallBorderN(x, y + 1, borderType.E);
            ti.setWallBorderS(x, y + 1, borderType.E);
            ti.setWallBorderE(x, y + 1, borderType.MN);
            ti.setWallBorderW(x, y + 1, borderType.None);
            ti.setWallOverN(x, y + 1, borderType.W);
            ti.setWallOverS(x, y + 1, borderType.All);
        }
        else if ((wallRight && wallLeft && wallUp) && (wallUpRight && !wallUpLeft) && wallDown && wallDownRight && !wallDownLeft)
        {
            ti.setWall(x, y, 3);
            ti.setWallTop(x, y + 1, 55);
            ti.setWallBorderN(x, y + 1, borderType.W);
            ti.setWallBorderS(x, y + 1, borderType.W);
            ti.setWallBorderE(x, y + 1, borderType.None);
            ti.setWallBorderW(x, y + 1, borderType.MN);
            ti.setWallOverN(x, y + 1, borderType.E);
            ti.setWallOverS(x, y + 1, borderType.All);
        }
        else if ((wallRight && !wallLeft && wallUp) && (!wallUpRight && wallUpLeft) && !wallDown && wallDownRight && !wallDownLeft)
        {
            ti.setWall(x, y, 2);
            ti.setWallTop(x, y + 1, 14);
            ti.setWallBorderN(x, y + 1, borderType.E);
            ti.setWallBorderS(x, y + 1, borderType.ME);
            ti.setWallBorderE(x, y + 1, borderType.MN);
            ti.setWallBorderW(x, y + 1, borderType.MAll);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.E);
        }
        else if ((!wallRight && wallLeft && wallUp) && (wallUpRight && !wallUpLeft) && !wallDown && !wallDownRight && wallDownLeft)
        {
            ti.setWall(x, y, 3);
            ti.setWallTop(x, y + 1, 15);
            ti.setWallBorderN(x, y + 1, borderType.W);
            ti.setWallBorderS(x, y + 1, borderType.MW);
            ti.setWallBorderE(x, y + 1, borderType.MAll);
            ti.setWallBorderW(x, y + 1, borderType.MN);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.W);
        }
        else if ((wallRight && wallLeft && wallUp) && (!wallUpRight && wallUpLeft) && wallDown && wallDownRight && !wallDownLeft)
        {
            ti.setWall(x, y, 3);
            ti.setWallTop(x, y + 1, 36);
            ti.setWallBorderN(x, y + 1, borderType.E);
            ti.setWallBorderS(x, y + 1, borderType.W);
            ti.setWallBorderE(x, y + 1, borderType.MN);
            ti.setWallBorderW(x, y + 1, borderType.None);
            ti.setWallOverN(x, y + 1, borderType.W);
            ti.setWallOverS(x, y + 1, borderType.All);
        }
        else if ((wallRight && wallLeft && wallUp) && (wallUpRight && !wallUpLeft) && wallDown && !wallDownRight && wallDownLeft)
        {
            ti.setWall(x, y, 2);
            ti.setWallTop(x, y + 1, 37);
            ti.setWallBorderN(x, y + 1, borderType.W);
            ti.setWallBorderS(x, y + 1, borderType.E);
            ti.setWallBorderE(x, y + 1, borderType.None);
            ti.setWallBorderW(x, y + 1, borderType.MN);
            ti.setWallOverN(x, y + 1, borderType.E);
            ti.setWallOverS(x, y + 1, borderType.All);
        }
        else if ((wallRight && wallLeft && wallUp) && (!wallUpRight && !wallUpLeft) && wallDown && !wallDownRight && wallDownLeft)
        {
            ti.setWall(x, y, 2);
            ti.setWallTop(x, y + 1, 52);
            ti.setWallBorderN(x, y + 1, borderType.EW);
            ti.setWallBorderS(x, y + 1, borderType.E);
            ti.setWallBorderE(x, y + 1, borderType.MN);
            ti.setWallBorderW(x, y + 1, borderType.MN);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.All);
        }
        else if ((wallRight && wallLeft && wallUp) && (!wallUpRight && !wallUpLeft) && wallDown && wallDownRight && !wallDownLeft)
        {
            ti.setWall(x, y, 3);
            ti.setWallTop(x, y + 1, 53);
            ti.setWallBorderN(x, y + 1, borderType.EW);
            ti.setWallBorderS(x, y + 1, borderType.W);
            ti.setWallBorderE(x, y + 1, borderType.MN);
            ti.setWallBorderW(x, y + 1, borderType.MN);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.All);
        }
        else if ((wallRight && !wallLeft && wallUp) && (!wallUpRight && wallUpLeft) && !wallDown && !wallDownRight && !wallDownLeft)
        {
            ti.setWall(x, y, 2);
            ti.setWallTop(x, y + 1, 14);
            ti.setWallBorderN(x, y + 1, borderType.E);
            ti.setWallBorderS(x, y + 1, borderType.ME);
            ti.setWallBorderE(x, y + 1, borderType.MN);
            ti.setWallBorderW(x, y + 1, borderType.MAll);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.E);
        }
        else if ((!wallRight && wallLeft && wallUp) && (wallUpRight && !wallUpLeft) && !wallDown && !wallDownRight && !wallDownLeft)
        {
            ti.setWall(x, y, 3);
            ti.setWallTop(x, y + 1, 15);
            ti.setWallBorderN(x, y + 1, borderType.W);
            ti.setWallBorderS(x, y + 1, borderType.MW);
            ti.setWallBorderE(x, y + 1, borderType.MAll);
            ti.setWallBorderW(x, y + 1, borderType.MN);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.W);
        }
        else if ((wallRight && !wallLeft && wallUp) && (!wallUpRight && wallUpLeft) && wallDown && !wallDownRight && wallDownLeft)
        {
            ti.setWall(x, y, 6);
            ti.setWallTop(x, y + 1, 34);
            ti.setWallBorderN(x, y + 1, borderType.E);
            ti.setWallBorderS(x, y + 1, borderType.None);
            ti.setWallBorderE(x, y + 1, borderType.MN);
            ti.setWallBorderW(x, y + 1, borderType.MAll);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.E);
        }
        else if ((!wallRight && wallLeft && wallUp) && (wallUpRight && !wallUpLeft) && wallDown && wallDownRight && !wallDownLeft)
        {
            ti.setWall(x, y, 7);
            ti.setWallTop(x, y + 1, 35);
            ti.setWallBorderN(x, y + 1, borderType.W);
            ti.setWallBorderS(x, y + 1, borderType.None);
            ti.setWallBorderE(x, y + 1, borderType.MAll);
            ti.setWallBorderW(x, y + 1, borderType.MN);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.W);
        }
        else if ((wallRight && !wallLeft && wallUp) && (!wallUpRight && wallUpLeft) && wallDown && wallDownRight && !wallDownLeft)
        {
            ti.setWall(x, y, 6);
            ti.setWallTop(x, y + 1, 34);
            ti.setWallBorderN(x, y + 1, borderType.E);
            ti.setWallBorderS(x, y + 1, borderType.None);
            ti.setWallBorderE(x, y + 1, borderType.MN);
            ti.setWallBorderW(x, y + 1, borderType.MAll);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.E);
        }
        else if ((!wallRight && wallLeft && wallUp) && (wallUpRight && !wallUpLeft) && wallDown && !wallDownRight && wallDownLeft)
        {
            ti.setWall(x, y, 7);
            ti.setWallTop(x, y + 1, 35);
            ti.setWallBorderN(x, y + 1, borderType.W);
            ti.setWallBorderS(x, y + 1, borderType.None);
            ti.setWallBorderE(x, y + 1, borderType.MAll);
            ti.setWallBorderW(x, y + 1, borderType.MN);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.W);
        }
        else if ((!wallRight && wallLeft && !wallUp) && (wallUpRight && !wallUpLeft) && wallDown && !wallDownRight && wallDownLeft)
        {
            ti.setWall(x, y, 5);
            ti.setWallTop(x, y + 1, 38);
            ti.setWallBorderN(x, y + 1, borderType.E);
            ti.setWallBorderS(x, y + 1, borderType.None);
            ti.setWallBorderE(x, y + 1, borderType.MN);
            ti.setWallBorderW(x, y + 1, borderType.None);
            ti.setWallOverN(x, y + 1, borderType.W);
            ti.setWallOverS(x, y + 1, borderType.All);
        }
        else if ((wallRight && !wallLeft && !wallUp) && (!wallUpRight && wallUpLeft) && wallDown && wallDownRight && !wallDownLeft)
        {
            ti.setWall(x, y, 5);
            ti.setWallTop(x, y + 1, 39);
            ti.setWallBorderN(x, y + 1, borderType.W);
            ti.setWallBorderS(x, y + 1, borderType.None);
            ti.setWallBorderE(x, y + 1, borderType.None);
            ti.setWallBorderW(x, y + 1, borderType.MN);
            ti.setWallOverN(x, y + 1, borderType.E);
            ti.setWallOverS(x, y + 1, borderType.All);
        }
        else if ((!wallRight && wallLeft && wallUp) && (wallUpRight && !wallUpLeft) && wallDown && wallDownRight && !wallDownLeft)
        {
            ti.setWall(x, y, 3);
            ti.setWallTop(x, y + 1, 50);
            ti.setWallBorderN(x, y + 1, borderType.W);
            ti.setWallBorderS(x, y + 1, borderType.W);
            ti.setWallBorderE(x, y + 1, borderType.MAll);
            ti.setWallBorderW(x, y + 1, borderType.MN);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.W);
        }
        else if ((wallRight && !wallLeft && wallUp) && (!wallUpRight && wallUpLeft) && wallDown && !wallDownRight && wallDownLeft)
        {
            ti.setWall(x, y, 2);
            ti.setWallTop(x, y + 1, 51);
            ti.setWallBorderN(x, y + 1, borderType.E);
            ti.setWallBorderS(x, y + 1, borderType.E);
            ti.setWallBorderE(x, y + 1, borderType.MN);
            ti.setWallBorderW(x, y + 1, borderType.MAll);
            ti.setWallOverN(x, y + 1, borderType.M);
            ti.setWallOverS(x, y + 1, borderType.E);
        }
        else if ((wallRight && !wallLeft && !wallUp) && (!wallUpRight && wallUpLeft) && wallDown && wallDownRight && !wallDownLeft)
        {
            ti.setWall(x, y, 6);
            ti.setWallTop(x, y + 1, 22);
            ti.setWallBorderN(x, y + 1, borderType.ME);
            ti.setWallBorderS(x, y + 1, borderType.None);
            ti.setWallBorderE(x, y + 1, borderType.None);
            ti.setWallBorderW(x, y + 1, borderType.MS);
            ti.setWallOverN(x, y + 1, borderType.None);
            ti.setWallOverS(x, y + 1, borderType.E);
        }
        else if (!wallRight)
        {

            if (((wallLeft && !wallUp) && wallDown) && (wallDownLeft && !wallDownRight && !wallUpLeft))
            {
                if (wallUpRight)
                {
                    ti.setWall(x, y, 7);
                    ti.setWallTop(x, y + 1, 23);
                    ti.setWallBorderN(x, y + 1, borderType.MW);
                    ti.setWallBorderS(x, y + 1, borderType.None);
                    ti.setWallBorderE(x, y + 1, borderType.MS);
                    ti.setWallBorderW(x, y + 1, borderType.None);
                    ti.setWallOverN(x, y + 1, borderType.None);
                    ti.setWallOverS(x, y + 1, borderType.W);
                }
            }
        }

    }

    /// <summary>
    /// Rewrites an existing wall beside a door. It maps the top index stored in the cell above to a
    /// door variant and sets side border E or W to S. Where nearDoor is tested, 1 picks the variant
    /// with the E side border and any other value the W one. A value of 3 then replaces everything
    /// with wall 1, top 1 and both side borders S. Does nothing when WallExist(x, y) is false.
    /// </summary>
    public void setupWallNearDoor(int x, int y, int nearDoor)
    {
        if (ti.WallExist(x, y))
        {
            // t is compared with top indices that SetupWalls passes to setWallTop. The cell above
            // is read straight from tileArray, without a WallExist check on it.
            int t = ti.tileArray[x, y + 1].wallTileBeforeOffsetTop;
            // Top 0 is what SetupWalls writes for a wall with no same-type neighbour. nearDoor 1
            // turns it into wall 2, top 40 with the E side border; any other value gives wall 3,
            // top 48 with the W side border.
            if (t == 0)
            {
                if (nearDoor == 1)
                {
                    ti.setWall(x, y, 2);
                    ti.setWallTop(x, y + 1, 40);
                    ti.setWallBorderN(x, y + 1, borderType.ME);
                    ti.setWallBorderS(x, y + 1, borderType.ME);
                    ti.setWallBorderE(x, y + 1, borderType.None);
                    ti.setWallBorderW(x, y + 1, borderType.MS);
                    ti.setWallOverN(x, y + 1, borderType.None);
                    ti.setWallOverS(x, y + 1, borderType.E);
                    ti.setWallBorderSideE(x, y + 1, borderType.S);
                }
                else
                {
                    ti.setWall(x, y, 3);
                    ti.setWallTop(x, y + 1, 48);
                    ti.setWallBorderN(x, y + 1, borderType.MW);
                    ti.setWallBorderS(x, y + 1, borderType.MW);
                    ti.setWallBorderE(x, y + 1, borderType.MS);
                    ti.setWallBorderW(x, y + 1, borderType.None);
                    ti.setWallOverN(x, y + 1, borderType.None);
                    ti.setWallOverS(x, y + 1, borderType.W);
                    ti.setWallBorderSideW(x, y + 1, borderType.S);
                }
            }
            else if (t == 2)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 6);
                ti.setWallBorderN(x, y + 1, borderType.All);
                ti.setWallBorderS(x, y + 1, borderType.All);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.All);
                ti.setWallBorderSideW(x, y + 1, borderType.S);
            }
            else if (t == 3)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 7);
                ti.setWallBorderN(x, y + 1, borderType.All);
                ti.setWallBorderS(x, y + 1, borderType.All);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.All);
                ti.setWallBorderSideE(x, y + 1, borderType.S);
            }
            else if (t == 20)
            {
                if (nearDoor == 1)
                {
                    ti.setWall(x, y, 2);
                    ti.setWallTop(x, y + 1, 40);
                    ti.setWallBorderN(x, y + 1, borderType.ME);
                    ti.setWallBorderS(x, y + 1, borderType.E);
                    ti.setWallBorderE(x, y + 1, borderType.None);
                    ti.setWallBorderW(x, y + 1, borderType.MS);
                    ti.setWallOverN(x, y + 1, borderType.None);
                    ti.setWallOverS(x, y + 1, borderType.E);
                    ti.setWallBorderSideE(x, y + 1, borderType.S);
                }
                else
                {
                    ti.setWall(x, y, 3);
                    ti.setWallTop(x, y + 1, 48);
                    ti.setWallBorderN(x, y + 1, borderType.MW);
                    ti.setWallBorderS(x, y + 1, borderType.W);
                    ti.setWallBorderE(x, y + 1, borderType.MS);
                    ti.setWallBorderW(x, y + 1, borderType.None);
                    ti.setWallOverN(x, y + 1, borderType.None);
                    ti.setWallOverS(x, y + 1, borderType.W);
                    ti.setWallBorderSideW(x, y + 1, borderType.S);
                }
            }
            else if (t == 22)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 26);
                ti.setWallBorderN(x, y + 1, borderType.ME);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.MS);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.E);
                ti.setWallBorderSideE(x, y + 1, borderType.S);
            }
            else if (t == 23)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 27);
                ti.setWallBorderN(x, y + 1, borderType.MW);
                ti.setWallBorderS(x, y + 1, borderType.None);
                ti.setWallBorderE(x, y + 1, borderType.MS);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.W);
                ti.setWallBorderSideW(x, y + 1, borderType.S);
            }
            else if (t == 8)
            {
                if (nearDoor == 1)
                {
                    ti.setWall(x, y, 2);
                    ti.setWallTop(x, y + 1, 4);
                    ti.setWallBorderN(x, y + 1, borderType.E);
                    ti.setWallBorderS(x, y + 1, borderType.ME);
                    ti.setWallBorderE(x, y + 1, borderType.MN);
                    ti.setWallOverS(x, y + 1, borderType.E);
                    ti.setWallBorderSideE(x, y + 1, borderType.S);
                }
                else
                {
                    ti.setWall(x, y, 3);
                    ti.setWallTop(x, y + 1, 12);
                    ti.setWallBorderN(x, y + 1, borderType.W);
                    ti.setWallBorderS(x, y + 1, borderType.MW);
                    ti.setWallBorderW(x, y + 1, borderType.MN);
                    ti.setWallOverS(x, y + 1, borderType.W);
                    ti.setWallBorderSideW(x, y + 1, borderType.S);
                }
            }
            else if (t == 28)
            {
                if (nearDoor == 1)
                {
                    ti.setWall(x, y, 2);
                    ti.setWallTop(x, y + 1, 24);
                    ti.setWallBorderN(x, y + 1, borderType.E);
                    ti.setWallBorderE(x, y + 1, borderType.MN);
                    ti.setWallOverS(x, y + 1, borderType.E);
                    ti.setWallBorderSideE(x, y + 1, borderType.S);

                }
                else
                {
                    ti.setWall(x, y, 3);
                    ti.setWallTop(x, y + 1, 32);
                    ti.setWallBorderN(x, y + 1, borderType.W);
                    ti.setWallBorderW(x, y + 1, borderType.MN);
                    ti.setWallOverS(x, y + 1, borderType.W);
                    ti.setWallBorderSideW(x, y + 1, borderType.S);
                }
            }
            else if (t == 14)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 17);
                ti.setWallBorderN(x, y + 1, borderType.EW);
                ti.setWallBorderW(x, y + 1, borderType.MN);
                ti.setWallOverS(x, y + 1, borderType.All);
                ti.setWallBorderSideW(x, y + 1, borderType.S);
            }
            else if (t == 15)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 16);
                ti.setWallBorderN(x, y + 1, borderType.EW);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallOverS(x, y + 1, borderType.All);
                ti.setWallBorderSideE(x, y + 1, borderType.S);
            }
            else if (t == 34)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 62);
                ti.setWallBorderN(x, y + 1, borderType.EW);
                ti.setWallBorderW(x, y + 1, borderType.MN);
                ti.setWallOverS(x, y + 1, borderType.All);
                ti.setWallBorderSideW(x, y + 1, borderType.S);
            }
            else if (t == 35)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 63);
                ti.setWallBorderN(x, y + 1, borderType.EW);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallOverS(x, y + 1, borderType.All);
                ti.setWallBorderSideE(x, y + 1, borderType.S);
            }
            else if (t == 50)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 61);
                ti.setWallBorderN(x, y + 1, borderType.EW);
                ti.setWallBorderS(x, y + 1, borderType.EW);
                ti.setWallBorderW(x, y + 1, borderType.MN);
                ti.setWallOverS(x, y + 1, borderType.All);
                ti.setWallBorderSideW(x, y + 1, borderType.S);
            }
            else if (t == 51)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 60);
                ti.setWallBorderN(x, y + 1, borderType.EW);
                ti.setWallBorderS(x, y + 1, borderType.EW);
                ti.setWallBorderE(x, y + 1, borderType.MN);
                ti.setWallOverS(x, y + 1, borderType.All);
                ti.setWallBorderSideE(x, y + 1, borderType.S);
            }

            // Runs after the mapping chain, so nearDoor 3 overrides whatever it chose. It applies
            // for any stored top index, including ones the chain does not list.
            if (nearDoor == 3)
            {
                ti.setWall(x, y, 1);
                ti.setWallTop(x, y + 1, 1);
                ti.setWallBorderN(x, y + 1, borderType.All);
                ti.setWallBorderS(x, y + 1, borderType.All);
                ti.setWallBorderE(x, y + 1, borderType.None);
                ti.setWallBorderW(x, y + 1, borderType.None);
                ti.setWallOverN(x, y + 1, borderType.None);
                ti.setWallOverS(x, y + 1, borderType.All);
                ti.setWallBorderSideE(x, y + 1, borderType.S);
                ti.setWallBorderSideW(x, y + 1, borderType.S);
            }
        }
    }

    /// <summary>
    /// Writes shadow indices into the cells right of (x + 1, y), upper right of (x + 1, y + 1) and
    /// above (x, y + 1) the wall at (x, y). The choice depends on which neighbours WallExist
    /// reports for the Shadow kind. The tests are independent ifs, not an else-if chain, so when
    /// several write the same cell the later one wins. The final ShadowOtherWall chain overrides
    /// the right cell whenever it matches.
    /// </summary>
    public void SetupShadows(int x, int y)
    {
        bool shadowRight = ti.WallExist(x + 1, y, tileExistType.Shadow);
        bool shadowLeft = ti.WallExist(x - 1, y, tileExistType.Shadow);
        bool shadowUp = ti.WallExist(x, y + 1, tileExistType.Shadow);
        bool shadowDown = ti.WallExist(x, y - 1, tileExistType.Shadow);
        bool shadowDownLeft = ti.WallExist(x - 1, y - 1, tileExistType.Shadow);
        bool shadowDownRight = ti.WallExist(x + 1, y - 1, tileExistType.Shadow);
        bool shadowUpLeft = ti.WallExist(x - 1, y + 1, tileExistType.Shadow);
        bool shadowUpRight = ti.WallExist(x + 1, y + 1, tileExistType.Shadow);
        // Right cell with no shadow wall to the right, below or lower right: index 9, or 28 when
        // this wall's stored wallTileBeforeOffset is 1, 24, 25 or 28.
        if (!shadowRight)
        {      
            if (!shadowDown && !shadowDownRight)
            {
                ti.setShadow(x + 1, y, 9);
                // touch is the wall's own cell in tileArray, not the neighbour being shaded.
                TileData touch = ti.tileArray[x, y];
                if(touch.wallTileBeforeOffset == 1 || touch.wallTileBeforeOffset == 24 || touch.wallTileBeforeOffset == 25 || touch.wallTileBeforeOffset == 28)
                {
                    ti.setShadow(x + 1, y, 28);
                }
            }
        }
        // A shadow wall below with none to the right gives 7. The lower-right test further down
        // turns this into 12 when that diagonal is also set.
        if (!shadowRight)
        {      
            if (shadowDown)
            {
                ti.setShadow(x + 1, y, 7);
            }
        }

        // Upper-right cell with no shadow wall above, right or upper right: 10, or 29 for the same
        // stored values as above. If only the cell above holds one, nothing is written to (x + 1,
        // y + 1).
        if(!shadowUpRight && !shadowRight && !shadowUp)
        {
            TileData touch = ti.tileArray[x, y];
            ti.setShadow(x + 1, y + 1, 10);
            if (touch.wallTileBeforeOffset == 1 || touch.wallTileBeforeOffset == 24 || touch.wallTileBeforeOffset == 25 || touch.wallTileBeforeOffset == 28)
            {
                ti.setShadow(x + 1, y + 1, 29);
            }
        }
        // Upper right set, right empty: 10 as well, without the switch to 29.
        if (shadowUpRight && !shadowRight)
        {
            ti.setShadow(x + 1, y + 1, 10);
        }
     
        // The cell above is written only when there is no shadow wall above. The upper-left test
        // wins with 12, else a left wall gives 5, else 11. For example, a left wall without
        // upper-left writes 5 here, and the three tests that follow all skip.
        if(!shadowUp)
        {
          
            if (shadowLeft)
            {
                ti.setShadow(x, y + 1, 5);
            }
        }
        // Together with the next test this writes 11 whenever neither left nor up holds a shadow
        // wall, whatever the right cell holds.
        if (shadowRight && !shadowUp && !shadowLeft)
        {
            ti.setShadow(x, y + 1, 11);
        }
        if (!shadowLeft && !shadowUp)
        {
            ti.setShadow(x, y + 1, 11);
        }
        if (shadowUpLeft && !shadowUp)
        {   
            ti.setShadow(x, y + 1, 12);
        }
        // Needs no wall to the right, so it never overwrites the 9 or 28 case, which requires no
        // lower-right wall. It does replace the 7 written when the cell below is also set.
        if (!shadowRight)
        {
            if (shadowDownRight)
            {
                ti.setShadow(x + 1, y, 12);
            }
        }
        // Both earlier upper-right writes require no wall to the right, so this 30 never competes
        // with them.
        if(shadowRight)
        {
            if (shadowUpRight && !shadowUp)
            {
                ti.setShadow(x + 1, y + 1, 30);
            }
        }

        // Applies whenever WallExist reports ShadowOtherWall at the right cell, and overrides any
        // earlier value there. That wall without a ShadowOtherWall below it, while this wall has a
        // same-type wall below, gives 32.
        if (ti.WallExist(x + 1, y, tileExistType.ShadowOtherWall) && !ti.WallExist(x + 1, y - 1, tileExistType.ShadowOtherWall) && ti.WallExist(x, y - 1, tileExistType.SameType))
        {            
            ti.setShadow(x + 1, y, 32);
        }       
        else if (ti.WallExist(x + 1, y, tileExistType.ShadowOtherWall) && !ti.WallExist(x, y - 1, tileExistType.SameType))
        {
            ti.setShadow(x + 1, y, 34);
        }
        else if (ti.WallExist(x + 1, y, tileExistType.ShadowOtherWall))
        {
            ti.setShadow(x + 1, y, 33);
        }
    }

}
