namespace SuperTimer2
{
    /// <summary>
    /// The pages' DataContext. Nothing binds to any data, so loading only marks it loaded.
    /// </summary>
    public class MainViewModel
    {
        public bool IsDataLoaded { get; private set; }

        public void LoadData()
        {
            this.IsDataLoaded = true;
        }
    }
}
