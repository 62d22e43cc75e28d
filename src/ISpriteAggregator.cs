/*
 * Aggregate receives callbacks for GUID-to-path lookup, asset loading and path-to-GUID lookup, and
 * the results are read back as source textures and sprite frames.
 */
using UnityEngine;

public delegate string PathFromGUIDDelegate(string guid);
public delegate UnityEngine.Object LoadAssetDelegate(string path, System.Type type);

public interface ISpriteAggregator {
	void Aggregate(PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid);
	Texture2D[] SourceTextures { get; }
	CSpriteFrame[] SpriteFrames { get; }
}
