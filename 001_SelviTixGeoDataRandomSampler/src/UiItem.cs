using System.Reflection;

namespace SelviTix.GeoData.RandomSampler
{
    // Pairs a display description with a value for items shown in the extension's UI.
    [Obfuscation(Exclude = true)]
    public class UiItem<T>
    {
        private readonly string description;
        private readonly T value;
        /// <summary>
        /// Only this assembly can create items. Both values are fixed after construction.
        /// </summary>
        internal UiItem(string description, T value)
        {
            this.description = description;
            this.value = value;
        }

        public string Description
        {
            get { return this.description; }
        }
        public T Value
        {
            get { return this.value; }
        }
    }
}
