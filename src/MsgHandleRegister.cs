/*
 * Creates an EntityMsgHandler and has it register its message handlers.
 */
using UnityEngine;


public class MsgHandleRegister
{

    public static void Register()
    {
        new EntityMsgHandler().RegisterMessageHandler();
    }
}
