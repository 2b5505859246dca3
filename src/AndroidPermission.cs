/// <summary>
/// Android permissions the game asks for; the name after "android.permission." (AndroidPermissionManager.GetPermissionStr).
/// </summary>
public enum AndroidPermission
{
    READ_EXTERNAL_STORAGE,
    WRITE_EXTERNAL_STORAGE,
}
