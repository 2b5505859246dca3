/*
 * A UI skeleton whose data is named: SetSpine(name) asks loadSpineRes (set by PanelCoreManager to UIResMgr's loader)
 * and shows the skeleton it hands back; OnSpinePlayAnimation plays one of its animations.
 */
using System;
using Spine.Unity;

public class UISpine : SkeletonGraphic
{
    public static Action<string, Action<SkeletonDataAsset>> loadSpineRes;

    private string m_SpineName;

    public void SetSpine(string spineName)
    {
        if (string.IsNullOrEmpty(spineName) || loadSpineRes == null)
            return;
        m_SpineName = spineName;
        loadSpineRes(spineName, (SkeletonDataAsset data) =>
        {
            if (this == null || m_SpineName != spineName)
                return;
            skeletonDataAsset = data;
            Initialize(true);
        });
    }

    public void OnSpinePlayAnimation(string animName, bool loop)
    {
        if (AnimationState == null || string.IsNullOrEmpty(animName))
            return;
        AnimationState.SetAnimation(0, animName, loop);
    }
}
