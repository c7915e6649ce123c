namespace SelviTix.GeoData.Sentry.Data;

/// <summary>
/// A list entry: the text shown and the value it stands for; lists sort by text.
/// </summary>
public class LhListItem : IComparable
{
    public LhListItem(string text, object value)
    {
        Text = text;
        LhValue = value;
    }

    public string Text { get; }

    public object LhValue { get; }

    public int CompareTo(object obj)
    {
        return string.Compare(Text, ((LhListItem)obj).Text, StringComparison.CurrentCulture);
    }

    public override string ToString()
    {
        return Text;
    }
}
