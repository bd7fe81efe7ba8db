using System;

namespace Fendavel.MSystemHlp.HSDB
{
    /// <summary>A place as latitude and longitude in degrees, minutes and seconds (south and west negative in the degrees).</summary>
    public class LocationCoord
    {
        private const double EarthRadiusKm = 6371.0;

        public LocationCoord(int latitudeDeg, int latitudeMin, int latitudeSec, int longitudeDeg, int longitudeMin, int longitudeSec)
        {
            LatitudeDeg = latitudeDeg;
            LatitudeMin = latitudeMin;
            LatitudeSec = latitudeSec;
            LongitudeDeg = longitudeDeg;
            LongitudeMin = longitudeMin;
            LongitudeSec = longitudeSec;
        }

        public int LatitudeDeg { get; private set; }
        public int LatitudeMin { get; private set; }
        public int LatitudeSec { get; private set; }
        public int LongitudeDeg { get; private set; }
        public int LongitudeMin { get; private set; }
        public int LongitudeSec { get; private set; }

        public double Latitude
        {
            get { return ToDecimal(LatitudeDeg, LatitudeMin, LatitudeSec); }
        }

        public double Longitude
        {
            get { return ToDecimal(LongitudeDeg, LongitudeMin, LongitudeSec); }
        }

        private static double ToDecimal(int deg, int min, int sec)
        {
            double value = Math.Abs(deg) + min / 60.0 + sec / 3600.0;
            return deg < 0 ? -value : value;
        }

        /// <summary>False for the all-zero place (no coordinates known) and for values out of range.</summary>
        public bool ContainsValidCoords()
        {
            if (LatitudeDeg == 0 && LatitudeMin == 0 && LatitudeSec == 0 && LongitudeDeg == 0 && LongitudeMin == 0 && LongitudeSec == 0)
                return false;
            return Math.Abs(Latitude) <= 90 && Math.Abs(Longitude) <= 180
                && LatitudeMin >= 0 && LatitudeMin < 60 && LatitudeSec >= 0 && LatitudeSec < 60
                && LongitudeMin >= 0 && LongitudeMin < 60 && LongitudeSec >= 0 && LongitudeSec < 60;
        }

        /// <summary>Great-circle distance in kilometres.</summary>
        public double DistanceKm(LocationCoord other)
        {
            double lat1 = Latitude * Math.PI / 180, lat2 = other.Latitude * Math.PI / 180;
            double dLat = lat2 - lat1, dLon = (other.Longitude - Longitude) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * EarthRadiusKm * Math.Asin(Math.Min(1.0, Math.Sqrt(a)));
        }
    }
}
