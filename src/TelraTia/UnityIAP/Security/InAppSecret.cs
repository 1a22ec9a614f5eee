using System;
using UnityEngine;

namespace TelraTia.UnityIAP.Security
{
    /// <summary>Secret data kept with a store configuration, such as the root certificate that receipts are checked against.</summary>
    [Serializable]
    public class InAppSecret
    {
        [SerializeField]
        private byte[] m_Data = new byte[0];

        public byte[] Data
        {
            get { return m_Data; }
        }
    }
}
