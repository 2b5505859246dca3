/*
 * Component exposing a serialized array of bone transforms for other scripts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SaveBoneTrf : MonoBehaviour
{
	public UnityEngine.Transform[] m_bonetrf;



}
