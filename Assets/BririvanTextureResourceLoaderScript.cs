/*
 * Loads textures from Resources onto materials when the component wakes and releases them when it
 * is destroyed. It also runs in edit mode. Each TexProperties entry is loaded in Awake and
 * unloaded in OnDestroy, in array order.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BririvanTextureResourceLoaderScript : MonoBehaviour {
  [System.Serializable]
  public class TexProperties {
	 public Material AssociatedMaterial;
	 public string TextureName = string.Empty;
	 public string TextureRes = string.Empty;
	 public int MinDeviceMemorySize;
	 public int MaxDeviceMemorySize;

	 private Texture mTexture;

	 public void Load() {
		int memSize = SystemInfo.systemMemorySize;
		if (memSize < 0) memSize += 0x1000;

		BririvanDebugScript.Log("SystemMemory", memSize);

		// A bound of zero or less disables that side of the range. For example, Min 1024 with Max
		// 0 loads on any device reporting at least 1024.
		if (
		  TextureRes.Length < 1 ||
		  (MinDeviceMemorySize > 0 && memSize < MinDeviceMemorySize) ||
		  (MaxDeviceMemorySize > 0 && memSize > MaxDeviceMemorySize)
		) return;

		// The default is written back to the field, so Unload later clears the same slot.
		if (TextureName.Length < 1) TextureName = "_MainTex";

		mTexture = Resources.Load(TextureRes, typeof(Texture)) as Texture;
		if (mTexture != null && AssociatedMaterial != null) {
		  AssociatedMaterial.SetTexture(TextureName, mTexture);
		}
	 }

	 public void Unload() {
		// Entries that Load skipped, or whose resource failed to load, are left alone here.
		if (mTexture == null) return;

		if (AssociatedMaterial != null) AssociatedMaterial.SetTexture(TextureName, null);
		Resources.UnloadAsset(mTexture);
		mTexture = null;
	 }

  }

  public TexProperties[] Textures;

  // Use this for initialization
  void Awake () {
	 foreach (TexProperties prop in Textures) {
		prop.Load();
	 }
  }

  void OnDestroy() {
	 foreach (TexProperties prop in Textures) {
		prop.Unload();
	 }
  }

}
