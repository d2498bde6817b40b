namespace SuperTimer2
{
    /// <summary>
    /// Created by App.xaml as the application resource "LocalizedStrings"; no page binds to it.
    /// </summary>
    public class LocalizedStrings
    {
    }
}
