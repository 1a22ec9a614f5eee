using System;

namespace TelraTia.Utilities
{
    /// <summary>
    /// The time checked against a time server. It asks the server once it starts and trusts the
    /// time once the answer has come; from then on the local time is the server's, kept by the
    /// device's clock.
    /// </summary>
    public class ValidatedTime : SingletonComponent<ValidatedTime>
    {
        private bool m_IsTrusted;
        private TimeSpan m_ServerOffset;

        public static bool IsTrusted
        {
            get { return !IsInstanceNull && Instance.m_IsTrusted; }
        }

        public static DateTime LocalTime
        {
            get { return IsTrusted ? DateTime.Now + Instance.m_ServerOffset : DateTime.Now; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            TimeServer.RequestTime(OnServerTimeReceived);
        }

        private void OnServerTimeReceived(DateTime serverUtcTime)
        {
            m_ServerOffset = serverUtcTime - DateTime.UtcNow;
            m_IsTrusted = true;
        }
    }
}
