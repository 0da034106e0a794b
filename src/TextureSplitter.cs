using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cuts the downloaded sponsor image into equal tiles. The caller destroys the source texture
/// right after SplitTextures, so each tile's pixels are copied out at once and kept here.
/// </summary>
public class TextureSplitter : MonoBehaviour {

	private static readonly bool SHOW_TRACES = true;

	public int mColumns = 2;
	public int mRows = 2;

	public List<Texture2D> mTextures = new List<Texture2D>();

	public void SplitTextures(Texture2D _texture){
		mTextures.Clear();

		int tileWidth = _texture.width / mColumns;
		int tileHeight = _texture.height / mRows;

		for(int row = 0; row < mRows; row++){
			for(int col = 0; col < mColumns; col++){
				Texture2D tile = new Texture2D(tileWidth, tileHeight);
				tile.SetPixels(_texture.GetPixels(col * tileWidth, row * tileHeight, tileWidth, tileHeight));
				tile.Apply();
				mTextures.Add(tile);
			}
		}

		devTrace("TextureSplitter / split " + _texture.width + "x" + _texture.height + " into " + mTextures.Count + " textures");
	}

	private static void devTrace(string _stringToTrace){
		if (SHOW_TRACES) { Debug.Log(_stringToTrace); }
	}
}
