/*
 * Holds one network share's name, comment, space figures, local path and seen/change timestamps as
 * a serializable record. Merge takes another instance's values through CMIOB_BaseOb.ch, reports
 * changes through a caller's mask and a bool, and rebuilds Changes.
 */
using System;

namespace Fendavel.MInfraIS2.Info {
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class NBShare {
        /// <summary>
        /// Sets only Name; every other property keeps its default until assigned or merged.
        /// </summary>
        public NBShare(string name) {
            Name = name;
        }
        public NBShare() {
        }
        /// <summary>
        /// The Order values fix member order in the data contract, so a new member should take the
        /// next unused number.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order=1)]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMember(Order=2)]
        public string Comment { get; set; }
        [System.Runtime.Serialization.DataMember(Order=3)]
        public Int64 FreeBytesAvailable { get; set; }
        [System.Runtime.Serialization.DataMember(Order=4)]
        public Int64 TotalNumBytes { get; set; }
        [System.Runtime.Serialization.DataMember(Order=5)]
        public Int64 TotalNumFreeBytes { get; set; }
        [System.Runtime.Serialization.DataMember(Order=6)]
        public string ShareLocalPath { get; set; }
        [System.Runtime.Serialization.DataMember(Order=7)]
        public bool IsSeen { get; set; }
        [System.Runtime.Serialization.DataMember(Order=8)]
        public DateTime LastSeenDateTime { get; set; }
        [System.Runtime.Serialization.DataMember(Order=9)]
        public DateTime LastChangeToDetected { get; set; }
        [System.Runtime.Serialization.DataMember(Order=10)]
        public DateTime LastActiveChangeToNotDetected { get; set; }
        [System.Runtime.Serialization.DataMember(Order=11)]
        public NBShareChangeFlags Changes { get; set; }

        /// <summary>
        /// A null or empty Name gives "&lt;unnamed&gt;" even when Comment is set; Name "Docs" with
        /// Comment "team" gives Docs : "team".
        /// </summary>
        public override string ToString(){
            if (!string.IsNullOrEmpty(Name)){
                if (!string.IsNullOrEmpty(Comment)){
                    return Name + " : \"" + Comment + "\"";
                } else {
                    return Name;
                }
            } else {
                return "<unnamed>";
            }
        }
        /// <summary>
        /// Only the sizes get a separator: Name "Docs", no comment or path, sizes 10/100/20 and
        /// IsSeen true give "Docs, 10/100/20True" followed by the date text.
        /// </summary>
        public string ToFullString(){
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            if (!string.IsNullOrEmpty(Name)){
                str.Append(Name);
            }
            if (!string.IsNullOrEmpty(Comment)){
                str.Append(Comment);
            }
            str.AppendFormat(", {0}/{1}/{2}", FreeBytesAvailable.ToString(), TotalNumBytes.ToString(), TotalNumFreeBytes.ToString());
            if (!string.IsNullOrEmpty(ShareLocalPath)){
                str.Append(ShareLocalPath);
            }
            str.Append(IsSeen.ToString());
            str.Append(LastSeenDateTime.ToString());
            return str.ToString();
        }
        /// <summary>
        /// Name is never merged, and a null source throws on the first property access. Comment,
        /// ShareLocalPath and the three timestamps go through the local submask, while the sizes
        /// and IsSeen use ChangesBitMask directly, so only the first group decides the return
        /// value.
        /// </summary>
        public bool Merge(NBShare source, ref int ChangesBitMask) {
            bool x = false;
            int submask = 0;
            Comment = CMIOB_BaseOb.ch(Comment, source.Comment, ref submask);
            FreeBytesAvailable = CMIOB_BaseOb.ch(FreeBytesAvailable, source.FreeBytesAvailable, ref ChangesBitMask);
            TotalNumBytes = CMIOB_BaseOb.ch(TotalNumBytes, source.TotalNumBytes, ref ChangesBitMask);
            TotalNumFreeBytes = CMIOB_BaseOb.ch(TotalNumFreeBytes, source.TotalNumFreeBytes, ref ChangesBitMask);
            ShareLocalPath = CMIOB_BaseOb.ch(ShareLocalPath, source.ShareLocalPath, ref submask);
            IsSeen = CMIOB_BaseOb.ch(IsSeen, source.IsSeen, ref ChangesBitMask);
            LastSeenDateTime = CMIOB_BaseOb.ch(LastSeenDateTime, source.LastSeenDateTime, ref submask);
            // Cleared on every merge, so Changes holds only this call's flags; each timestamp is
            // compared before ch replaces it.
            Changes = 0;
            if (LastChangeToDetected != source.LastChangeToDetected){
                Changes = Changes | NBShareChangeFlags.LastChangeToDetected;
            }
            LastChangeToDetected = CMIOB_BaseOb.ch(LastChangeToDetected, source.LastChangeToDetected, ref submask);
            if (LastActiveChangeToNotDetected != source.LastActiveChangeToNotDetected){
                Changes = Changes | NBShareChangeFlags.LastActiveChangeToNotDetected;
            }
            LastActiveChangeToNotDetected = CMIOB_BaseOb.ch(LastActiveChangeToNotDetected, source.LastActiveChangeToNotDetected, ref submask);
            // A positive submask is added, not ORed, into ChangesBitMask and makes Merge return
            // true.
            if (submask > 0){
                ChangesBitMask += submask;
                x = true;
            }

            return x;
        }
    }
}
