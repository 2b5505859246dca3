/*
 * Declares a panel type that adds nothing to UIPanelBase.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using System.Xml.Serialization;
using IxneLix.Common.Config;
using UnityEngine.EventSystems;

namespace IxneLix.Match3
{
    public class ResidentUIPanel:UIPanelBase
    {


    }
}
