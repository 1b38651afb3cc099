/// <summary>
/// Six screen anchors; the button setters below default to LeftTop and LeftBottom.
/// </summary>
public enum Position
{
    LeftTop = 0,
    RightTop = 1,
    LeftBottom = 2,
    RightBottom = 3,
    LeftMiddle = 4,
    RightMiddle = 5,
}
