using System;

namespace AlnoVel
{
    /// <summary>
    /// Specifies the bridge configuration.
    /// </summary>
    public enum GaugeBridgeType
    {
        /// <summary>
        /// Values are implicit, so declaration order sets them (QuarterBridgeI is 0, FullBridgeIII
        /// is 6); reordering changes every cast value.
        /// </summary>
        QuarterBridgeI,  ///< Quarter bridge type 1
        QuarterBridgeII, ///< Quarter bridge type 2
        HalfBridgeI,     ///< Half bridge type 1
        HalfBridgeII,    ///< Half bridge type 2

        FullBridgeI,     ///< Full bridge type 1
        FullBridgeII,    ///< Full bridge type 2
        FullBridgeIII    ///< Full bridge type 3
    }
}
