namespace phonics.Scripts.Pages.Bowling
{
    /// <summary>
    /// What an answer window shows: the picture of its value, or the value written as text.
    /// </summary>
    public enum ContentMode
    {
        Pictures,
        Text
    }
}
