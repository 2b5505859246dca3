/*
 * Concrete character type with no additions; all of its behaviour comes from CharacterBase.
 */
using UnityEngine;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game;

public class Character : CharacterBase
{

}
