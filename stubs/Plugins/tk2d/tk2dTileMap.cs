// Stand-in for 2D Toolkit's tile map: a grid of tile ids per layer, kept for real (-1 is no tile). The map's
// lower-left corner is its transform's position; tiles are tileSize apart. Build only counts; nothing is drawn.
using UnityEngine;
using tk2dRuntime.TileMap;

public class tk2dTileMap : MonoBehaviour
{
	public int width = 256;
	public int height = 256;
	public Vector3 tileSize = new Vector3(0.64f, 0.64f, 0f);

	Layer[] layers = new Layer[0];

	/// <summary>How many times the map was built (Build or ForceBuild).</summary>
	public int buildCount;

	Layer GetLayer(int layer, bool create)
	{
		if (layer < 0)
		{
			return null;
		}
		if (layer >= layers.Length)
		{
			if (!create)
			{
				return null;
			}
			System.Array.Resize(ref layers, layer + 1);
		}
		if (layers[layer] == null && create)
		{
			layers[layer] = new Layer(width, height);
		}
		return layers[layer];
	}

	public int GetTile(int x, int y, int layer)
	{
		Layer l = GetLayer(layer, false);
		return l == null ? -1 : l.GetTile(x, y);
	}

	public void SetTile(int x, int y, int layer, int tile)
	{
		if (x < 0 || y < 0 || x >= width || y >= height)
		{
			return;
		}
		GetLayer(layer, true).SetTile(x, y, tile);
	}

	public void ClearTile(int x, int y, int layer)
	{
		SetTile(x, y, layer, -1);
	}

	/// <summary>The tile holding the position; false when it is outside the map (x and y still say where).</summary>
	public bool GetTileAtPosition(Vector3 position, out int x, out int y)
	{
		Vector3 origin = transform.position;
		x = Mathf.FloorToInt((position.x - origin.x) / tileSize.x);
		y = Mathf.FloorToInt((position.y - origin.y) / tileSize.y);
		return x >= 0 && y >= 0 && x < width && y < height;
	}

	/// <summary>The world position of the tile's lower-left corner.</summary>
	public Vector3 GetTilePosition(int x, int y)
	{
		Vector3 origin = transform.position;
		return new Vector3(origin.x + x * tileSize.x, origin.y + y * tileSize.y, origin.z);
	}

	public void Build()
	{
		buildCount++;
	}

	public void ForceBuild()
	{
		buildCount++;
	}
}

namespace tk2dRuntime.TileMap
{
	/// <summary>One layer of a tile map: width x height tile ids, -1 where there is none.</summary>
	public class Layer
	{
		readonly int width;
		readonly int height;
		readonly int[] tiles;

		public Layer(int width, int height)
		{
			this.width = width;
			this.height = height;
			tiles = new int[width * height];
			for (int i = 0; i < tiles.Length; i++)
			{
				tiles[i] = -1;
			}
		}

		public int GetTile(int x, int y)
		{
			if (x < 0 || y < 0 || x >= width || y >= height)
			{
				return -1;
			}
			return tiles[y * width + x];
		}

		public void SetTile(int x, int y, int tile)
		{
			if (x < 0 || y < 0 || x >= width || y >= height)
			{
				return;
			}
			tiles[y * width + x] = tile;
		}
	}
}
