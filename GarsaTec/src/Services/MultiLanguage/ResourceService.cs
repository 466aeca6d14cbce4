/*
 * Exposes one shared instance that holds the localized resources object. When the display culture
 * is switched, it raises PropertyChanged for Resources so bindings to it re-read their strings in
 * the new language.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GarsaTec.Constants;

namespace GarsaTec.Services.MultiLanguage
{
    public class ResourceService : INotifyPropertyChanged
    {
        /// <summary>
        /// Created once at type initialization; every user reaches it through Current.
        /// </summary>
        private static readonly ResourceService current = new ResourceService();

        private readonly GarsaTec.Properties.Resources resources = new GarsaTec.Properties.Resources();

        public static ResourceService Current => current;

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public GarsaTec.Properties.Resources Resources => resources;

        /// <summary>
        /// 表示言語を切り替える
        /// </summary>
        /// <param name="name">言語名</param>
        public void ChangeCulture(string? name)
        {
            // The TryParse result is ignored: a null or unparsable name leaves language at the
            // enum's default value, and that default is then converted to a culture code.
            Enum.TryParse(name, out LanguageEnum.LanguageEvnelinEnum language);
            GarsaTec.Properties.Resources.Culture = System.Globalization.CultureInfo.GetCultureInfo(
                LanguageEnum.ConvertResourceCode(language));
            // Raised only after the culture is set, so listeners that re-read Resources get
            // strings in the new language.
            RaisePropertyChanged(nameof(Resources));
        }
    }
}
