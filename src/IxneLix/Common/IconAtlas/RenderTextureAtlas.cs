/*
 * Packs fixed-size icons into one RenderTexture. Each icon path has an IconUsageData record
 * holding its UV rectangle and a load key, and the loader callback blits the image into that
 * rectangle. ReleaseIcon counts down a record's uses; at zero it moves the record from mUsingDatas
 * to mUnusedDatas, leaving the pixels in place. AtlasChecker calls OnUpdate every frame. If the
 * GPU texture has been lost, it is recreated and cleared, icons in use are reloaded with their
 * stored keys, and unused records move to mClearedDatas because their pixels are gone. Dispose
 * destroys the GPU objects and sets the maps to null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.IconAtlas
{
	public class RenderTextureAtlas
	{
		// 资源加载类型
		public enum eLoadMethod
		{
			ResourcesLoad,
			AbsolutePath,
			Custom
		}

		// 图片加载回调（path  图片路径，callback 回调图片）
		public delegate void CustomLoaderDelegate(string path, Action<Texture, bool> callback);

		// 默认的图集shader查找路径
		public static string default_material_shader_name = "UI/Unlit/Transparent";

		/// <summary>
		/// mRefCount has three states: -1 is fresh from create, a positive value counts uses, and 0
		/// means fully released. For example, create gives -1, Retain gives 1, Retain gives 2,
		/// Release gives 1 and returns false, Release gives 0 and returns true, and a later Retain
		/// returns null.
		/// </summary>
		private class IconUsageData
		{
			/// <summary>
			/// Set only when a final image has been blitted; after that, BlitTexture ignores
			/// further callbacks for this record.
			/// </summary>
			public bool isImageSet = false;
			private string mPath;
			private int mLoadKey;
			private int mX;
			private int mY;
			private Rect mUV;
			private int mRefCount = 0;

			public string path { get { return mPath; } }
			public int loadKey { get { return mLoadKey; } }
			public int x { get { return mX; } }
			public int y { get { return mY; } }
			public Rect uv { get { return mUV; } }

			public IconUsageData Retain()
			{
				if (mRefCount == 0)
					return null;

				if (mRefCount < 0)
					mRefCount = 1;
				else
					mRefCount++;
				return this;
			}

			public bool Release()
			{
				if (mRefCount <= 0)
					return true;

				mRefCount--;
				return mRefCount <= 0;
			}

			/// <summary>
			/// A static counter shared by all atlases, so every create, including a reuse of a
			/// pooled record, gets a new key, and BlitTexture rejects callbacks from earlier loads.
			/// </summary>
			private static int _load_key_count_ = 1;
			private static Stack<IconUsageData> cached_instances = new Stack<IconUsageData>();
			public static IconUsageData create(string path, int x, int y, Rect uv)
			{

				IconUsageData d = cached_instances.Count > 0 ? cached_instances.Pop() : new IconUsageData();
				d.isImageSet = false;
				d.mPath = path;
				d.mLoadKey = _load_key_count_++;
				d.mX = x;
				d.mY = y;
				d.mRefCount = -1;
				d.mUV = uv;

				return d;
			}

			public static void cache(IconUsageData instance)
			{
				// The pool stops growing once it holds more than 20 records, so it keeps at most
				// 21.
				if (cached_instances.Count > 20)// no need to keep too many cached instances.
					return;
				cached_instances.Push(instance);
			}
		}

		// render target对象
		private RenderTexture mRenderTexture;
		// 整张Atlas尺寸
		private int mWidth;
		private int mHeight;
		// icon贴图尺寸
		private int mIconWidth;
		private int mIconHeight;
		// icon贴图的padding
		private int mPadding;

		// 自定义加载回调
		private CustomLoaderDelegate mCustomLoader;

		// 贴图绘制材质
		private Material mBlitMaterial;
		// 绘制范围索引ID
		private int mBlitParamId;

		// UV计算
		private int mX;
		private int mY;
		private float mUVXDiv;
		private float mUVYDiv;
		private float mUVWidth;
		private float mUVHeight;

		// 图集已满
		private bool mAtlasFull = false;

		// 已登记的UI数据（key = 图标路径）
		private Dictionary<string, IconUsageData> mUsingDatas = new Dictionary<string, IconUsageData>();
		// 未使用的UI数据（key = 图标路径）
		private Dictionary<string, IconUsageData> mUnusedDatas = new Dictionary<string, IconUsageData>();
		// 清空区域
		private Stack<IconUsageData> mClearedDatas = new Stack<IconUsageData>();

		// 图标展示材质
		private Material mDefaultMaterial;
		// 材质列表
		private Dictionary<string, Material> mMaterials = new Dictionary<string, Material>();


		public RenderTextureAtlas(
			int atlasWidth, int atlasHeight, RenderTextureFormat format,
			int iconWidth, int iconHeight, int padding,
			CustomLoaderDelegate loader)
		{
			mWidth = atlasWidth;
			mHeight = atlasHeight;
			mIconWidth = iconWidth;
			mIconHeight = iconHeight;
			mPadding = padding;
			mCustomLoader = loader;

			// Converts pixels to UV units. With an atlas 1024 wide and icons 64 wide, mUVXDiv is
			// 1/1024 and mUVWidth is 0.0625.
			mUVXDiv = 1.0f / mWidth;
			mUVYDiv = 1.0f / mHeight;
			mUVWidth = mIconWidth * mUVXDiv;
			mUVHeight = mIconHeight * mUVYDiv;

			mRenderTexture = new RenderTexture(mWidth, mHeight, 0, format);
			mRenderTexture.name = "RenderTextureAtlas";
			mRenderTexture.autoGenerateMips = false;
			mRenderTexture.useMipMap = false;
			mRenderTexture.Create();
			mRenderTexture.DiscardContents(true, true);
			mRenderTexture.filterMode = FilterMode.Bilinear;
			mRenderTexture.wrapMode = TextureWrapMode.Clamp;

			// 图集生成材质
			Shader shader = Shader.Find("RenderTexture/IconRender");
			if (shader != null)
			{
				mBlitMaterial = new Material(shader);
				mBlitParamId = Shader.PropertyToID("_DrawRect");
				mBlitMaterial.SetVector(mBlitParamId, new Vector4(0, 0, 1, 1));
				// A rect of (0,0,1,1) covers the whole target, so this fills the atlas with
				// transparent pixels.
				Graphics.Blit(clearedTexture, mRenderTexture, mBlitMaterial);
			}

			mX = mPadding;
			mY = mPadding;

			// Register does nothing outside play mode, so such an atlas is never checked for
			// texture loss.
			AtlasChecker.GetInstance().Register(this);
		}

		/// <summary>
		/// 登记图标使用，返回图标所在的材质与UV（图集已满时返回false）
		/// </summary>
		public bool GetIcon(string path, string materialKey, out Material mat, out Rect uv)
		{
			mat = null;
			uv = new Rect();
			if (string.IsNullOrEmpty(path) || mUsingDatas == null)
				return false;

			IconUsageData d;
			if (!mUsingDatas.TryGetValue(path, out d))
			{
				// 取一个区域：已清空的、新的、最后是未使用的
				IconUsageData old = null;
				if (mUnusedDatas.TryGetValue(path, out old))
					mUnusedDatas.Remove(path);
				else if (mClearedDatas.Count > 0)
					old = mClearedDatas.Pop();
				else if (!mAtlasFull)
				{
					if (mX + mIconWidth > mWidth)
					{
						mX = mPadding;
						mY += mIconHeight + mPadding;
					}
					if (mY + mIconHeight > mHeight)
						mAtlasFull = true;
				}

				if (old != null)
				{
					d = IconUsageData.create(path, old.x, old.y, old.uv);
					IconUsageData.cache(old);
				}
				else if (!mAtlasFull)
				{
					d = IconUsageData.create(path, mX, mY, new Rect(mX * mUVXDiv, mY * mUVYDiv, mUVWidth, mUVHeight));
					mX += mIconWidth + mPadding;
				}
				else
				{
					var e = mUnusedDatas.GetEnumerator();
					if (!e.MoveNext())
						return false;
					old = e.Current.Value;
					mUnusedDatas.Remove(e.Current.Key);
					d = IconUsageData.create(path, old.x, old.y, old.uv);
					IconUsageData.cache(old);
				}
				mUsingDatas.Add(path, d);
				LoadIconImage(path, d.loadKey);
			}
			d.Retain();

			if (string.IsNullOrEmpty(materialKey) || !mMaterials.TryGetValue(materialKey, out mat))
				mat = GetDefaultMaterial();
			else
				mat.mainTexture = mRenderTexture;
			uv = d.uv;
			return true;
		}

		/// <summary>
		/// 释放指定图标使用
		/// </summary>
		/// <param name="path">Path.</param>
		public bool ReleaseIcon(string path)
		{
			// Returns false for an unknown path, a null record, or after Dispose; it returns true
			// even when the icon is still in use.
			if (string.IsNullOrEmpty(path))
				return false;

			if (mUsingDatas == null)
				return false;

			IconUsageData d;
			if (!mUsingDatas.TryGetValue(path, out d))
				return false;

			if (d == null)
			{
				mUsingDatas.Remove(path);
				return false;
			}

			if (d.Release())
			{
				mUsingDatas.Remove(path);
				// Dictionary.Add throws if this path is already in mUnusedDatas.
				mUnusedDatas.Add(path, d);
			}

			return true;
		}

		/// <summary>
		/// 添加材质key
		/// </summary>
		/// <returns><c>true</c>, if material key was added, <c>false</c> otherwise.</returns>
		/// <param name="key">key.</param>
		/// <param name="shader">材质shader.</param>
		public bool AddMaterialKey(string key,  Shader shader)
		{
			if (string.IsNullOrEmpty(key))
				return false;
			// An existing key keeps its first material, and the new shader is ignored.
			if (mMaterials.ContainsKey(key))
				return false;
			var material = new Material(shader);
			mMaterials.Add(key, material );
			return true;
		}

		/// <summary>
		/// 销毁图集
		/// </summary>
		public void Dispose()
		{
			if (mRenderTexture != null)
			{
				UnityEngine.Object.Destroy(mRenderTexture);
				mRenderTexture = null;
			}

			if (mBlitMaterial != null)
			{
				UnityEngine.Object.Destroy(mBlitMaterial);
				mBlitMaterial = null;
			}

			if (mDefaultMaterial != null)
			{
				UnityEngine.Object.Destroy(mDefaultMaterial);
				mDefaultMaterial = null;
			}

			if (mMaterials != null)
			{
				foreach(var kv in mMaterials)
				{
					var m = kv.Value;
					if (m != null)
					{
						UnityEngine.Object.Destroy(m);
					}
				}
				// Setting these to null makes a second Dispose skip the material loop, and makes
				// ReleaseIcon return false.
				mMaterials = null;
			}

			mUsingDatas = null;
			mUnusedDatas = null;
			mClearedDatas = null;

			AtlasChecker.GetInstance().Unregister(this);
		}

		public void OnUpdate()
		{
			CheckRenderTexture();
		}

		// -------------------------------------------------------------

		private Material GetDefaultMaterial()
		{
			if (mDefaultMaterial == null)
			{
				// If the shader is not found, this returns null, and the lookup is tried again on
				// the next call.
				Shader shader = Shader.Find(default_material_shader_name);
				if (shader != null)
				{
					mDefaultMaterial = new Material(shader);
					mDefaultMaterial.mainTexture = mRenderTexture;
				}
			}
			return mDefaultMaterial;
		}

		private void LoadIconImage(string path, int loadKey)
		{
			if (mCustomLoader != null)
			{
				// The lambda captures path and loadKey so BlitTexture can match the callback to
				// its record. With no loader, nothing is ever drawn.
				mCustomLoader.Invoke(path, (Texture tex, bool rel) =>
				{
					BlitTexture(path, loadKey, rel, tex);
				});
			}
		}

		/// <summary>
		/// 拷贝贴图到图集
		/// </summary>
		/// <param name="path">图片路径.</param>
		/// <param name="tex">图片.</param>
		private void BlitTexture (string path, int loadKey, bool isFinal, Texture tex)
		{
			if (tex == null || mRenderTexture == null)
				return;

			IconUsageData d;
			// Unused records are searched too, so an icon released while it was still loading
			// still gets its image.
			if (!mUsingDatas.TryGetValue(path, out d) && !mUnusedDatas.TryGetValue(path, out d))
				return;

			if (d.loadKey != loadKey || d.isImageSet)
				return;

			Rect uv = d.uv;

			if (mBlitMaterial != null)
			{
				// Passes the slot's UV bounds, in the 0 to 1 range, as _DrawRect to the blit
				// material.
				mBlitMaterial.SetVector(mBlitParamId, new Vector4(uv.xMin, uv.yMin, uv.xMax, uv.yMax));
				Graphics.Blit(tex, mRenderTexture, mBlitMaterial);
			}

			// Callbacks that are not final can be drawn over by later ones for the same key.
			if (isFinal)
				d.isImageSet = true;
		}

		/// <summary>
		/// 检测 RenderTexture 状态，及时重建
		/// </summary>
		private void CheckRenderTexture ()
		{
			// IsCreated returns false once the GPU has dropped the texture's contents, for example
			// after the device is lost.
			if (mRenderTexture.IsCreated())
				return;

			mRenderTexture.Create();
			mRenderTexture.DiscardContents(true, true);

			// 贴图重建，清空叠加影响
			if (mBlitMaterial != null)
			{
				mBlitMaterial.SetVector(mBlitParamId, new Vector4(0, 0, 1, 1));
				Graphics.Blit(clearedTexture, mRenderTexture, mBlitMaterial);
			}

			// 重建图标,清除未载入成功的图片空白
			foreach (var kvp in mUsingDatas)
			{
				IconUsageData d = kvp.Value;
				// Reuses the stored load key, so the loader's callbacks still pass the key check
				// in BlitTexture.
				d.isImageSet = false;
				LoadIconImage(d.path, d.loadKey);
			}

			foreach (var kvp in mUnusedDatas)
			{
				// Unused slots lost their pixels when the texture was rebuilt, so their records
				// are moved to the cleared stack.
				mClearedDatas.Push(kvp.Value);
			}
			mUnusedDatas.Clear();
		}

		static Texture2D cleared_texture = null;
		/// <summary>
		/// A single 2x2 transparent texture shared by every atlas for clearing. Apply uploads it
		/// and makes it no longer readable from the CPU.
		/// </summary>
		private static Texture2D clearedTexture
		{
			get
			{
				if (cleared_texture == null)
				{
					cleared_texture = new Texture2D(2, 2, TextureFormat.ARGB32, mipChain: false);
					clearedTexture.SetPixel(0, 0, Color.clear);
					clearedTexture.SetPixel(0, 1, Color.clear);
					clearedTexture.SetPixel(1, 0, Color.clear);
					clearedTexture.SetPixel(1, 1, Color.clear);
					clearedTexture.Apply(updateMipmaps: false, makeNoLongerReadable: true);
				}
				return cleared_texture;
			}
		}
	}
}
