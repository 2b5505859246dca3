/*
 * Player-controlled mode: Move sets the character's facing, but for a non-user character it stops
 * the manager and returns false.
 */
using UnityEngine;

public class CSMoveUser : CSMove
{
    public CSMoveUser(ID id) : base(id)
    {
    }

	public override void Update()
	{
		base.Update();

		CharacterEntity character = GetCharacterEntity();
		if(character == null)
			return;
	}
	
    public bool Move(Vector3 dir)
    {
        if(!IsUser())
        {
            mMoveManager.Stop();
            return false;
        }
                                     
        CharacterEntity character = GetCharacterEntity();
        if(character != null)
        	character.SetDirection(dir);
        
        return true;
    }
}
