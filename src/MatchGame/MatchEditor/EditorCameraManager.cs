/*
 * Keeps the editor's list of camera rectangles and announces each change through events. AddCamera
 * stores a new camera, RemoveCamera and Clear drop cameras and reset CurrentCamera, and
 * EditorCamera.UpdateRect reports edits through RaiseOnCameraRectChange. Each Raise method checks
 * for subscribers first, so raising an event with none attached does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MatchGame.MatchEditor
{
	public class EditorCameraManager : SingletonBase<EditorCameraManager>, IEditorManagerBase
	{
		public event DelegateOnCameraAdd OnCameraAdd;
		public event DelegateOnCameraRemove OnCameraRemove;
		public event DelegateOnCameraClear OnCameraClear;
		public event DelegateOnCameraRectChange OnCameraRectChange;
		public event DelegateOnCameraClearCurrent OnCameraClearCurrent;

		public EditorCamera CurrentCamera;

		List<EditorCamera> _cameras = new List<EditorCamera>();

		public EditorCamera[] Cameras
		{
			// This returns a copy, so changing the array doesn't add or remove cameras; the
			// EditorCamera objects themselves are shared.
			get { return _cameras.ToArray(); }
		}

		public void Initialize()
		{
		}

		public EditorCamera AddCamera(int startX, int startY, int endX, int endY)
		{
			var cam = new EditorCamera();
			cam.StartX = startX;
			cam.StartY = startY;
			cam.EndX = endX;
			cam.EndY = endY;
			_cameras.Add(cam);
			RaiseOnCameraAdd(cam);
			return cam;
		}

		public int GetCameraIdx(EditorCamera camera)
		{
			// Returns -1 when the camera isn't in the list. Otherwise it returns the position in
			// add order, which shifts down after an earlier camera is removed.
			return _cameras.IndexOf(camera);
		}

		public void RemoveCamera(EditorCamera camera)
		{
			_cameras.Remove(camera);
			// The current camera is cleared only if it was the one removed.
			if (CurrentCamera == camera)
				CurrentCamera = null;
			RaiseOnCameraRemove(camera);
		}

		public void ClearCurrentCamera()
		{
			CurrentCamera = null;
			RaiseOnCameraClearCurrent();
		}

		public void Clear()
		{
			CurrentCamera = null;
			_cameras.Clear();
			RaiseOnCameraClear();
		}

		public void LoadDefault()
		{
		}

		public void Update()
		{
		}


		public void RaiseOnCameraAdd(EditorCamera camera)
		{
			if (OnCameraAdd != null)
				OnCameraAdd(camera);
		}

		public void RaiseOnCameraRemove(EditorCamera camera)
		{
			if (OnCameraRemove != null)
				OnCameraRemove(camera);
		}

		public void RaiseOnCameraClear()
		{
			if (OnCameraClear != null)
				OnCameraClear();
		}

		public void RaiseOnCameraRectChange(EditorCamera camera)
		{
			if (OnCameraRectChange != null)
				OnCameraRectChange(camera);
		}

		public void RaiseOnCameraClearCurrent()
		{
			if (OnCameraClearCurrent != null)
				OnCameraClearCurrent();
		}
	}
}
