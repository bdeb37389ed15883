using Newtonsoft.Json;
using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.AutoVitals.Models
{
    public class AutoVitalsReviewExportModel : IHasBigID
    {
        public string Name { get; set; }
        public string Rating { get; set; }
        public string Comments { get; set; }
        public string Date { get; set; }

        [JsonIgnore]
        public string RequestURL { get; set; }

        [JsonIgnore]
        public int AccountID { get; set; }

        [JsonIgnore]
        public string BigID
        {
            get => AccountID.ToString();
            set => AccountID = int.Parse(value);
        }
        public string City { get; set; }
        public string State { get; set; }
        public string Vehicle { get; set; }
        public string Service { get; set; }
    }
}
