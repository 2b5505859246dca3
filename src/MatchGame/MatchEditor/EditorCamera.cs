/*
 * Holds one camera rectangle as start and end coordinates; UpdateRect reports each change through
 * EditorCameraManager's OnCameraRectChange.
 */
using UnityEngine;

namespace MatchGame.MatchEditor
{
	public class EditorCamera
	{
		public int StartX;
		public int StartY;
		public int EndX;
		public int EndY;

		public void UpdateRect(int startx, int starty, int endx, int endy)
		{
			StartX = startx;
			StartY = starty;
			EndX = endx;
			EndY = endy;
			SingletonBase<EditorCameraManager>.GetInstance().RaiseOnCameraRectChange(this);
		}
	}
}
