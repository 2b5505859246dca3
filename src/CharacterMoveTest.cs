/*
 * Test driver. At start it finds every Character, plays Walk and zeroes its Layer offset. Each
 * frame it then moves all of them along world z toward 1000 at their MoveSpeed, leaving x and y
 * unchanged.
 */
using UnityEngine;

public class CharacterMoveTest : MonoBehaviour
{
    private CharacterBase[] characters;
    void Start()
    {
        characters = GameObject.FindObjectsOfType<Character>();
        foreach (var character in characters)
        {
            character.PlayAnim("Walk");
            character.transform.Find("Layer").localPosition = Vector3.zero;
        }
    }
    
    void Update()
    {
        foreach (var character in characters)
        {
            character.transform.position = Vector3.MoveTowards(character.transform.position, new Vector3(character.transform.position.x, character.transform.position.y, 1000), character.MoveSpeed * Time.deltaTime);
        }
    }
}
