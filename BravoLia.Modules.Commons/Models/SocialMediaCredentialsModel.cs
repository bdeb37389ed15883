/*
 * Describes a selectable social media account whose IsSelected changes notify bindings; BigID is
 * AccID as decimal text, so 42 reads as "42", and setting non-numeric text throws. JsonIgnore here
 * is the System.Text.Json attribute.
 */
using BravoLia.Modules.Commons.Interfaces;

using Prism.Mvvm;

using System.Text.Json.Serialization;

namespace BravoLia.Modules.Commons.Models
{
    public class SocialMediaCredentialsModel : BindableBase, IHasBigID, ISelectable
    {
        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public int AccID { get; set; }
        public string ActualBigID { get; set; }
        public string URL  { get; set; } = string.Empty;
        public string AccountFullName { get; set; }

        [JsonIgnore]
        public string BigID
        {
            get => AccID.ToString();
            set => AccID = int.Parse(value);
        }
    }
}
