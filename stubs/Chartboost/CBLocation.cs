// Stands in for the Chartboost SDK's ChartboostSDK.CBLocation: a named ad location.
namespace ChartboostSDK
{
    public class CBLocation
    {
        private readonly string m_Name;

        private CBLocation(string name)
        {
            m_Name = name;
        }

        public static CBLocation locationFromName(string name)
        {
            return new CBLocation(name);
        }
    }
}
