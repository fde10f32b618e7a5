namespace syriVik
{
    /// <summary>
    /// The menu ids (IDM_*) of the room list window's menu items. They are action ids: each names the
    /// entry at AID - 1024 of the menu action table (AppData.InitRoomListAndTdbActions), and they keep
    /// clear of the numeric action ids the windows use literally.
    /// </summary>
    public static partial class Functions
    {
        // Toolbar, open drop-down and room context menu.
        public const int ID_IDM_MENU_NEW = 1500;
        public const int ID_IDM_MENU_FIND = 1501;
        public const int ID_IDM_MENU_EDIT = 1502;
        public const int ID_IDM_OPENFIRSTLIST = 1503;
        public const int ID_IDM_OPENSECONDLIST = 1504;
        public const int ID_IDM_OPENTHIRDLIST = 1505;
        public const int ID_IDM_OPENEQUIPMENTLIST_FIRST = 1506;
        public const int ID_IDM_ROOMLIST = 1507;
        public const int ID_IDM_ROOMSURFACETREATMENTLIST = 1508;
        public const int ID_IDM_OPENRFP = 1509;
        public const int ID_IDM_CHECK_SIO = 1510;
        public const int ID_IDM_SHOWROOMCORE = 1511;
        public const int ID_IDM_ADDZONE = 1512;
        public const int ID_IDM_UNDOMARK = 1513;
        public const int ID_IDM_OPENROOMINWORD = 1514;
        public const int ID_IDM_ARCHICAD = 1515;
        public const int ID_IDM_REVITLINK = 1516;

        // Requirements (RFP) sub-menu.
        public const int ID_IDM_FIX_AREA_POS_HEIGHT = 1517;
        public const int ID_IDM_RFP_NEGATIVE_VALUES = 1518;
        public const int ID_IDM_RFP_WARNING = 1519;
        public const int ID_IDM_ENABLERFP = 1520;
        public const int ID_IDM_SET_AS_REFERENCE_ROOM = 1521;
        public const int ID_IDM_DELETE_RFP = 1522;

        // Surface finishes sub-menu.
        public const int ID_IDM_FIX_FINISH_AREA_POS_HEIGHT = 1523;
        public const int ID_IDM_FINISH_NEGATIVE_VALUES = 1524;
        public const int ID_IDM_FINISH_WARNING = 1525;
        public const int ID_IDM_ENABLE_FINISH = 1526;
        public const int ID_IDM_SET_AS_REFERENCE_FINISH = 1527;
        public const int ID_IDM_DELETE_FINISH = 1528;
    }
}
