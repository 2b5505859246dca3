/*
 * A test scene driver. It initialises LogicMain, sets the default map to MapName, waits five
 * seconds and enables MapManager. It then polls every frame until loading reports LoadFinished,
 * and only then enables the camera. Each frame, a touch in its Began phase moves Character to the
 * world point under the first finger.
 */
using IxneLix.Match3;
using System.Collections;
using UnityEngine;

public class TestCharacterScene : MonoBehaviour
{
    public string MapName;
    public CameraController Camera;

    public CharacterBase Character;

    // Use this for initialization
    public IEnumerator Start()
    {
        LogicMain.GetInstance().Init(this.gameObject);

        MapManager.DefaultMapId = MapName;
        // MapManager is enabled only after this delay, following LogicMain initialisation.
        yield return new WaitForSeconds(5);

        MapManager.GetInstance().enabled = true;
        // Polls once per frame and never ends if loading never finishes.
        while (MapManager.GetInstance().State != MapManager.eInitState.LoadFinished)
        {
            yield return null;
        }
        this.Camera.enabled = true;
    }

    void Update()
    {
        bool isTouch = Input.touchCount > 0;
        if (isTouch)
        {
            // Only the first touch's Began phase counts, so holding or dragging does not send
            // repeated moves.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Touch touch = Input.GetTouch(0);
                Vector3 touchPos = touch.position;
                Ray ray = this.Camera.GetComponent<Camera>().ScreenPointToRay(touchPos);
                var pos = ray.origin;
                // The ray origin is set to z 0 so the move target lies at depth 0.
                pos.z = 0;
                this.Character.Move(pos, true);
            }
        }
    }
}
