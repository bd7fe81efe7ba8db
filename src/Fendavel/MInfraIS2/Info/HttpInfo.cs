/*
 * Holds the result of probing one device's web server, with a compact display text and an in-place
 * merge that counts changed members. ToString hands special detections to
 * CMIOB_IPMac.HttpInfoAsSpecial. Otherwise it shows the device type with the page title or the
 * request result. merge_HttpInfo runs all eight members through CMIOB_BaseOb.ch into one counter.
 */
using System;
using System.Runtime.Serialization;

using Fendavel.MInfraIS2.Info;

namespace Fendavel.MInfraIS2.Info
{
    [Serializable]
    [DataContract]
    public sealed class HttpInfo
    {
        public HttpInfo()
        { 
        }

        [DataMember(Order = 1)]
        public HTTPDeviceType Device
        {
            get;
            set;
        }

        [DataMember(Order = 2)]
        public HttpReqResult ReqResult
        {
            get;
            set;
        }

        [DataMember(Order = 3)]
        public string StartPageTitle
        {
            get;
            set;
        }

        [DataMember(Order = 4)]
        public string StartPageContent
        {
            get;
            set;
        }

        [DataMember(Order = 5)]
        public string StartPageContentType
        {
            get;
            set;
        }

        [DataMember(Order = 6)]
        public string HttpPort
        {
            get;
            set;
        }

        [DataMember(Order = 7)]
        public bool IsSpecialDetect
        {
            get;
            set;
        }

        [DataMember(Order = 8)]
        public string SpecialType
        {
            get;
            set;
        }


        public override string ToString()
        {
            if (IsSpecialDetect)
                return CMIOB_IPMac.HttpInfoAsSpecial(this).ToString();           

            // Prefers the page title over the request result: device X with title "Login" gives "X
            // >> [Login]", while a null or empty title gives "X >> " followed by ReqResult.
            return Device.ToString() + " >> " + ((!string.IsNullOrEmpty(StartPageTitle)) ? ("[" + StartPageTitle + "]") : ReqResult.ToString());
        }

        /// <summary>
        /// Members are merged in declaration order. The return value and the addition to
        /// ChangesBitMask depend on a positive local count, so a merge that finds nothing leaves
        /// the caller's counter untouched. source must be non-null.
        /// </summary>
        public bool merge_HttpInfo(HttpInfo source, ref int ChangesBitMask)
        {
            bool mask = false;

            int TempChangesBitMask = 0;
            Device = CMIOB_BaseOb.ch<HTTPDeviceType>(Device, source.Device, ref TempChangesBitMask);
            ReqResult = CMIOB_BaseOb.ch<HttpReqResult>(ReqResult, source.ReqResult, ref TempChangesBitMask);
            StartPageTitle = CMIOB_BaseOb.ch(StartPageTitle, source.StartPageTitle, ref TempChangesBitMask);
            StartPageContent = CMIOB_BaseOb.ch(StartPageContent, source.StartPageContent, ref TempChangesBitMask);
            StartPageContentType = CMIOB_BaseOb.ch(StartPageContentType, source.StartPageContentType, ref TempChangesBitMask);
            HttpPort = CMIOB_BaseOb.ch(HttpPort, source.HttpPort, ref TempChangesBitMask);
            IsSpecialDetect = CMIOB_BaseOb.ch<bool>(IsSpecialDetect, source.IsSpecialDetect, ref TempChangesBitMask);
            SpecialType = CMIOB_BaseOb.ch(SpecialType, source.SpecialType, ref TempChangesBitMask);

            if (TempChangesBitMask > 0)
            {
                ChangesBitMask += TempChangesBitMask;
                mask = true;
            }

            return mask;
        }
    }
}
