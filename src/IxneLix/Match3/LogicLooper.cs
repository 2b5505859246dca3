/*
 * Unity component that keeps its object across scene loads and drives LogicMain: Init in Awake,
 * TickUpdate on each FixedUpdate, and Release followed by an instance reset on destroy.
 */
using UnityEngine;

namespace IxneLix.Match3
{
	public class LogicLooper : MonoBehaviour {


		// Use this for initialization
		void Awake () {
			DontDestroyOnLoad (gameObject);

			LogicSingleton<LogicMain>.GetInstance ().Init (gameObject);

		}

		void FixedUpdate () {
			LogicSingleton<LogicMain>.GetInstance ().TickUpdate (gameObject);
		}

		void OnDestroy()
		{
			LogicSingleton<LogicMain>.GetInstance().Release();

			// After the reset, the next GetInstance builds a fresh LogicMain.
			LogicSingleton<LogicMain>.ReleaseInstance();
		}
	}
}
