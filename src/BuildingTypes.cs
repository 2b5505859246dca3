/*
 * Enums for how buildings are held, which features they have, and how clicks on them respond.
 */
using System;
using UnityEngine;

using IxneLix.Common.Config;

public enum HoldBuildingType
{
    Default,
    Editable,
}

[Flags]
public enum BuildingType
{
    /// <summary>
    /// Each member is its own bit, so SpendTime | SelectAppearence equals 6.
    /// </summary>
    Default = 0x00000001,
    SpendTime = 0x00000002,
    SelectAppearence = 0x00000004,
}

public enum ClickBuildingType
{
    Default,
    Scalable,
}
