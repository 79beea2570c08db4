/*
 * Defines the numeric codes exchanged with the device and fax libraries: maker numbers, fax
 * resolution bits, channel types, on/off states, native return values and logger ids. Each enum
 * value must equal the number the native side uses, so members are matched by value, not by name.
 * Casting an int from a discovery record to one of these types gives a named member only when that
 * number is listed.
 */
namespace NetworkCommonUtility.Class.Codes
{
    #region "HDR-66003 拡張"

    /// <summary>
    /// "今からのスキャナスキャン"のDeviceの情報
    /// "FAXのFAX転送"のDeviceの情報
    /// 作るアプリケーション
    /// </summary>
    public enum MakerCode
    {
        /// <summary>または、SNMP-MIBで情報を取ってくれないDevice（FAXで採用した）
        /// </summary>
        PEC_NO_MAKERCODE = -1,
        /// <summary>
        /// The values are SNMP enterprise numbers as registered with IANA. An integer field left at
        /// its default of 0 reads as PEC_RESERVED, not as PEC_NO_MAKERCODE.
        /// </summary>
        PEC_RESERVED = 0,
        PEC_NXNETWORKS = 1,
        PEC_IBM = 2,
        PEC_CISCO = 9,
        PEC_HEWLETT_PACKARD = 11,
        PEC_HITACHI = 116,
        PEC_NEC_CORPORATION = 119,
        PEC_SONY = 122,
        PEC_TEKTRONIX = 128,
        PEC_TOSHIBA = 186,
        PEC_FUJITSU_AMERICA = 189,
        PEC_FUJITSU = 211,
        PEC_COMPAQ = 232,
        PEC_SAMSUNG_GROUP = 236,
        PEC_XEROX = 253,
        PEC_MATSUSHITA_ELECTRIC_INDUSTRIAL = 258,
        PEC_OLIVETTI = 279,
        PEC_FUJI_XEROX = 297,
        PEC_MICROSOFT = 311,
        PEC_EASTMAN_KODAK = 314,
        PEC_NTT_DATA = 338,
        PEC_EPSON_RESEARCH_CENTER = 345,
        PEC_RICOH_CO_LTD = 367,
        PEC_AXIS_COMMUNICATIONS_AB = 368,
        PEC_MITSUBISHI_ELECTRIC = 409,
        PEC_LEXMARK_INTERNATIONAL = 641,
        PEC_DIGITAL_PRODUCTS = 901,
        PEC_SEIKO_EPSON = 1248,
        PEC_CANON = 1602,
        PEC_BROTHER_INDUSTRIES = 2435,
        PEC_LEGEND_HOLDINGS = 9833,
        PEC_IMAGISTICS_INTERNATIONA = 13024,
        // Maker code of the network TWAIN devices this driver lists (the discovery stand-in reports it)
        WthCode = 65535
    }
    /// <summary>
    /// Faxが送信してできるフォーマット
    /// </summary>
    public enum FaxTxWidths
    {
        /// <summary>A4自動
        /// </summary>
        MONAPI_FAX_TXPAGEWIDTH_ISOA4 = 0x00000010,
        /// <summary>B4
        /// </summary>
        MONAPI_FAX_TXPAGEWIDTH_ISOB4 = 0x00000008,
        /// <summary>A3
        /// </summary>
        MONAPI_FAX_TXPAGEWIDTH_ISOA3 = 0x00000004
    }

    /// <summary>
    ///  Faxが送信してできる解像度
    /// </summary>
    public enum FaxTxResolutions
    {
        /// <summary>
        /// Each resolution is a distinct single bit from 0x40000000 down to 0x00000800, so a
        /// combined value can be tested member by member with a bitwise AND. Without a Flags
        /// attribute, ToString on a combination prints a number instead of names.
        /// </summary>
        MONAPI_FAX_TXRESOLUTION_8X77 = 0x40000000,		//スタンダード
        MONAPI_FAX_TXRESOLUTION_8X154 = 0x20000000,		//ファイン
        MONAPI_FAX_TXRESOLUTION_12X385 = 0x10000000,		//超高画質
        MONAPI_FAX_TXRESOLUTION_12X77 = 0x08000000,
        MONAPI_FAX_TXRESOLUTION_12X1155 = 0x04000000,
        MONAPI_FAX_TXRESOLUTION_16X154 = 0x02000000,
        MONAPI_FAX_TXRESOLUTION_100X100 = 0x01000000,
        MONAPI_FAX_TXRESOLUTION_200X200 = 0x00800000,
        MONAPI_FAX_TXRESOLUTION_300X300 = 0x00400000,
        MONAPI_FAX_TXRESOLUTION_360X360 = 0x00200000,
        MONAPI_FAX_TXRESOLUTION_400X400 = 0x00100000,
        MONAPI_FAX_TXRESOLUTION_600X600 = 0x00080000,		//超高画質600
        MONAPI_FAX_TXRESOLUTION_200X100 = 0x00040000,
        MONAPI_FAX_TXRESOLUTION_200X400 = 0x00020000,
        MONAPI_FAX_TXRESOLUTION_300X100 = 0x00010000,
        MONAPI_FAX_TXRESOLUTION_300X200 = 0x00008000,
        MONAPI_FAX_TXRESOLUTION_1200X1200 = 0x00004000,	//超高画質1200
        MONAPI_FAX_TXRESOLUTION_300X600 = 0x00002000,
        MONAPI_FAX_TXRESOLUTION_400X800 = 0x00001000,
        MONAPI_FAX_TXRESOLUTION_600X1200 = 0x00000800
    }

    /// <summary>
    /// 拡張ファックスチャンネルタイプ
    /// </summary>
    public enum FaxChannelType
    {
        /// <summary>
        /// Numbered 0 to 5 with no gaps; 0 is the no-channel value.
        /// </summary>
        MONAPI_FAX_NONE = 0,
        MONAPI_FAX_OTHER = 1,
        MONAPI_FAX_UNKOWN = 2,
        MONAPI_FAX_CHANNELG3 = 3,
        MONAPI_FAX_CHANNELG4 = 4,
        MONAPI_FAX_CHANNELSMTP = 5
    }

    /// <summary>
    /// 拡張スキャンチャンネルタイプ
    /// </summary>
    public enum ScanChannelTypes
    {
        /// <summary>
        /// The scan channel codes are sparse (0x0D, 0x25, 0x63), so a number between them casts to
        /// an unnamed value rather than to MONAPI_NWSCANNER_UNKOWN.
        /// </summary>
        MONAPI_NWSCANNER_NONE = 0x00000000,
        MONAPI_NWSCANNER_FTP = 0x0000000D,
        MONAPI_NWSCANNER_MGCSLPR = 0x00000025,
        MONAPI_NWSCANNER_UNKOWN = 0x00000063
    }

    /// <summary>
    /// SSLが有効か
    /// </summary>
    public enum NusEnables
    {
        /// <summary>
        /// This enum and the three that follow share one scheme: 1 other, 2 unknown, 3 on, 4 off
        /// and 5 not present. None has a 0 member, so a zero-initialised field matches none of
        /// them.
        /// </summary>
        MONAPI_NUS_OTHER = 1,
        MONAPI_NUS_UNKOWN = 2,
        MONAPI_NUS_ON = 3,
        MONAPI_NUS_OFF = 4,
        MONAPI_NUS_NOPRESENT = 5
    }

    /// <summary>
    /// NW TWAINが有効か
    /// </summary>
    public enum NwTwainEnables
    {
        MONAPI_NWTWAIN_OTHER = 1,
        MONAPI_NWTWAIN_UNKOWN = 2,
        /// <summary>
        /// DevInfo treats only this value, 3, as enabled.
        /// </summary>
        MONAPI_NWTWAIN_ON = 3,
        MONAPI_NWTWAIN_OFF = 4,
        MONAPI_NWTWAIN_NOPRESENT = 5
    }

    /// <summary>
    /// NW TWAINで使用するSSL暗号が有効か
    /// </summary>
    public enum NwTwainSslEnables
    {
        MONAPI_NWTWAINSSL_OTHER = 1,
        MONAPI_NWTWAINSSL_UNKOWN = 2,
        MONAPI_NWTWAINSSL_ON = 3,
        MONAPI_NWTWAINSSL_OFF = 4,
        MONAPI_NWTWAINSSL_NOPRESENT = 5
    }

    /// <summary>
    /// NW DELIVERY SSLが有効か
    /// </summary>
    public enum NusSslEnables
    {
        MONAPI_NUSSSL_OTHER = 1,
        MONAPI_NUSSSL_UNKOWN = 2,
        /// <summary>
        /// DevInfo tests the NW TWAIN SSL field of a discovery record against this member's value,
        /// 3.
        /// </summary>
        MONAPI_NUSSSL_ON = 3,
        MONAPI_NUSSSL_OFF = 4,
        MONAPI_NUSSSL_NOPRESENT = 5
    }

    #endregion

    #region "ダイレクトFAX(DirectFax)"

    /// <summary>
    /// Only zero means success. Errors are grouped by their upper bits: 0x0009xxxx for SNMP and API
    /// errors, 0x000Axxxx for general errors and 0x000Bxxxx for trap and transmit errors. A few
    /// small codes, such as 2 and 5, cover parameter and session errors.
    /// </summary>
    public enum MonApiReturnValue
    {
        /// <summary>正当な戻り値
        /// </summary>
        MONAPI_RET_NORMAL = 0,
        MONAPI_RET_ERROR_INVALID_PARAMETER = 2,
        MONAPI_RET_ERROR_INVALID_SESSION_ID = 5,
        MONAPI_RET_ERROR_SESSION_OVERFLOW = 8,
        MONAPI_RET_ERROR_INVALID_JOB_ID = 11,
        MONAPI_RET_ERROR_INVALID_TRAYNO = 13,
        MONAPI_RET_ERROR_SNMPPDU = 0x00090003,
        MONAPI_RET_ERROR_SNMP_ERROR_TOOBIG = 0x00091001,
        MONAPI_RET_ERROR_SNMP_ERROR_NOSUCHNAME = 0x00091002,
        MONAPI_RET_ERROR_SNMP_ERROR_BADVALUE = 0x00091003,
        MONAPI_RET_ERROR_SNMP_ERROR_READONLY = 0x00091004,
        MONAPI_RET_ERROR_SNMP_ERROR_GENERR = 0x00091005,
        MONAPI_RET_ERROR_API_ALLOC_ERROR = 0x00092002,
        MONAPI_RET_ERROR_API_CONTEXT_INVALID = 0x00092003,
        MONAPI_RET_ERROR_API_CONTEXT_UNKNOWN = 0x00092004,
        MONAPI_RET_ERROR_API_ENTITY_INVALID = 0x00092005,
        MONAPI_RET_ERROR_API_ENTITY_UNKNOWN = 0x00092006,
        MONAPI_RET_ERROR_API_INDEX_INVALID = 0x00092007,
        MONAPI_RET_ERROR_API_NOOP = 0x00092008,
        MONAPI_RET_ERROR_API_OID_INVALID = 0x00092009,
        MONAPI_RET_ERROR_API_OPERATION_INVALID = 0x00092010,
        MONAPI_RET_ERROR_API_OUTPUT_TRUNCATED = 0x00092011,
        MONAPI_RET_ERROR_API_PDU_INVALID = 0x00092012,
        MONAPI_RET_ERROR_API_SESSION_INVALID = 0x00092013,
        MONAPI_RET_ERROR_API_SYNTAX_INVALID = 0x00092014,
        MONAPI_RET_ERROR_API_VBL_INVALID = 0x00092015,
        MONAPI_RET_ERROR_API_MODE_INVALID = 0x00092016,
        MONAPI_RET_ERROR_API_SIZE_INVALID = 0x00092017,
        MONAPI_RET_ERROR_API_NOT_INITIALIZED = 0x00092018,
        MONAPI_RET_ERROR_API_MESSAGE_INVALID = 0x00092019,
        MONAPI_RET_ERROR_API_HWND_INVALID = 0x00092020,
        MONAPI_RET_ERROR_API_ENGINE_INVALID = 0x00092030,
        MONAPI_RET_ERROR_API_ENGINE_DISCOVERY_FAILED = 0x00092031,
        MONAPI_RET_ERROR_API_OTHER_ERROR = 0x00092099,
        MONAPI_RET_ERROR_OTHER = 0x000A0000,
        MONAPI_RET_ERROR_NON_LORVOLIN_MIB = 0x000A0001,
        MONAPI_RET_ERROR_BC_THREAD_NOT_TERMINATE = 0x000A0002,
        /// <summary>
        /// Lowercase hex digits do not change the value; 0x000a0003 equals 0x000A0003.
        /// </summary>
        MONAPI_RET_ERROR_CANNOT_GET_MANDATORY_OID = 0x000a0003,
        MONAPI_RET_ERROR_NOT_PRINTER = 0x000A000E,
        MONAPI_RET_ERROR_INSUFFICIENTSIZE = 0x000A000F,
        MONAPI_RET_ERROR_ALREADY_EXEC_GETDEVLIST = 0x000a0010,
        MONAPI_RET_ERROR_JOB_COMPLETION_NOTICE = 0x000a0011,
        MONAPI_RET_ERROR_EXCEEDEDBUFFERSIZE = 0x000a0012,
        MONAPI_RET_ERROR_GET_JOB_INFORMATION = 0x000a0013,
        MONAPI_RET_ERROR_TRAPTHREAD_ALREADY_TERMINATED = 0x000B0001,
        MONAPI_RET_ERROR_TRAPTHREAD_NOT_TERMINATED = 0x000B0002,
        MONAPI_RET_ERROR_NOTREGIST_TRAPSERVICE = 0x000B0003,
        MONAPI_RET_ERROR_NOT_BIND_TRAPSERVICE = 0x000B0004,
        MONAPI_RET_ERROR_NOT_CONNECT_TRAPSERVICE = 0x000B0005,
        MONAPI_RET_ERROR_TRANSMIT_SOCKET = 0x000B0006,
        MONAPI_RET_ERROR_TRANSMIT_BIND = 0x000B0007,
        MONAPI_RET_ERROR_TRANSMITTHREAD_SELECT = 0x000B0008,
        MONAPI_RET_ERROR_TRANSMITTHREAD_SENDTO = 0x000B0009,
        MONAPI_RET_ERROR_TRANSMITTHREAD_RECVFROM = 0x000B000A,
        MONAPI_RET_ERROR_NOT_REGIST_TWICE = 0x000B000B,
        MONAPI_RET_ERROR_NOT_UNREGIST_TWICE = 0x000B000C,
        MONAPI_RET_ERROR_NOT_REGIST_CALLBACK_TWICE = 0x000B000D,
        MONAPI_RET_ERROR_NOT_UNREGIST_CALLBACK_TWICE = 0x000B000E,
        /// <summary>
        /// Members are not in numeric order: this one and the next few belong to the 0x000A range
        /// but are listed after the 0x000B codes. Duplicate values compile without error, so a new
        /// code must be checked against the whole list.
        /// </summary>
        MONAPI_RET_ERROR_LORVOLINLOGMIB_NOTSUPPORT = 0x000A0014,
        MONAPI_RET_ERROR_NO_SUCH_TAGID = 0x000A0015,
        MONAPI_RET_ERROR_INSUFFICIENT_BUFFER = 0x000A0016,
        MONAPI_RET_ERROR_GLOBALALLOC_FAILS = 0x000A0017,
        MONAPI_RET_ERROR_GLOBALLOCK_FAILS = 0x000A0018,
        MONAPI_RET_ERROR_NOT_LOGOPENED = 0x000A0019,
        MONAPI_RET_ERROR_ALREADY_LOGOPENED = 0x000A001A,
        MONAPI_RET_ERROR_NO_LOGDATA = 0x000A001B,
        MONAPI_RET_ERROR_PNAM_NOTSUPPORT = 0x000A001C,
        MONAPI_RET_ERROR_INVALID_ADDRESS = 0x000A001D,
        MONAPI_RET_ERROR_TRAP_NOTSUPPORT = 0x000B000F
    }

    #endregion
    #region "ロギング関係"

    /// <summary>
    /// logger名
    /// </summary>
    public enum MamLoggerNames : short
    {
        /// <summary>
        /// Backed by short and numbered from 1, so default(MamLoggerNames) is 0, which is not a
        /// member.
        /// </summary>
        NtdLogger = 1,
        NsuLogger = 2,
        NsuPluginLogger = 3
    }
    /// <summary>
    /// logファイル定義名。
    /// </summary>
    public enum MamFileAppenders : short
    {
        /// <summary>
        /// Numbered in step with MamLoggerNames, and as there, 0 is not a member.
        /// </summary>
        OutputFileAppenderNtd = 1,

        OutputFileAppenderNsu = 2,

        OutputFileAppenderNsuPlugin = 3

    }
    #endregion   
}
