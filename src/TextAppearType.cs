/// <summary>
/// How AutoText and TMPAutoText bring their text in: all at once, by letter or by word.
/// </summary>
public enum TextAppearType
{
    Line, Letter, Word
}
