/*
 * Holds a location as plain public string fields; coordinates and codes are stored as text, with
 * no parsing or validation.
 */
namespace Valnotix.Business.Entitys
{
    public class SummaryPosition
    {
        public string CountryCode;
        public string CountryName;
        public string City;
        public string Region;
        public string RegionName;
        public string Latitude;
        public string Longitude;
        public string PostalCode;
        public string AreaCode;
        public string MetroCode;

    }
}
