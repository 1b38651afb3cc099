/// <summary>
/// Four box collider extension choices: none, equal, corner fill, or both.
/// </summary>
public enum BoxColliderExtension
{
    None = 0,
    Equally = 1,
    FillCorner = 2,
    EquallyAndFillCorner = 3,
}
