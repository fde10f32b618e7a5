#pragma warning disable 108

/// <summary>
/// Symbols (the symbol table the part names as f)
/// </summary>
internal static class f {
	// symbols
	internal static readonly XSharp.__Symbol _name = new XSharp.__Symbol("NAME");
	/// <summary>
	/// Every entry follows one rule: the field name is an underscore followed by the symbol text in
	/// lower case. So "REGISTRATIONNO" is _registrationno, and "PB_OK" is _pb_ok. Keep that rule
	/// when adding an entry so the field can be found from the text and back. The text is used
	/// exactly as written, and a symbol with any other spelling is a different symbol that will not
	/// match this one.
	/// </summary>
	internal static readonly XSharp.__Symbol _registrationno = new XSharp.__Symbol("REGISTRATIONNO");
	/// <summary>
	/// No initializer reads another field, so the order of these lines carries no meaning and a new
	/// entry may go anywhere. Each field is static readonly: it is created once, when the class is
	/// first used, and cannot be reassigned afterwards.
	/// </summary>
	internal static readonly XSharp.__Symbol _model = new XSharp.__Symbol("MODEL");
	/// <summary>
	/// MANUFACTURE is a whole text on its own. MANUFACTURERNAME and MANUFACTURERID further down are
	/// longer, separate symbols with their own fields, and neither is formed from this one at run
	/// time.
	/// </summary>
	internal static readonly XSharp.__Symbol _manufacture = new XSharp.__Symbol("MANUFACTURE");
	/// <summary>
	/// Many texts start with ARTICLE: ARTICLECODE here, and ARTICLE, ARTICLENUMBER,
	/// ARTICLEOCCURRENCE, ARTICLELEVEL, ARTICLETEXT and ARTICLENO further on. Code that needs one
	/// of them must use its own field, because appending a word to the text of _article gives a
	/// string, not one of these fields.
	/// </summary>
	internal static readonly XSharp.__Symbol _articlecode = new XSharp.__Symbol("ARTICLECODE");
	/// <summary>
	/// SUPPLIER is the base word of a family that also holds SUPPLIERS, SUPPLIERNAME,
	/// SUPPLIERAPPROVED and AGREEMENTSUPPLIER. Each is a complete text with its own field.
	/// </summary>
	internal static readonly XSharp.__Symbol _supplier = new XSharp.__Symbol("SUPPLIER");
	/// <summary>
	/// CURRENTBUILDING, CURRENTLEVEL1, CURRENTLEVEL2 and CURRENTROOM share the CURRENT start. The
	/// digit stays in the field name just as in the text, so CURRENTLEVEL1 is _currentlevel1. No
	/// CURRENTLEVEL without a digit is declared in this class.
	/// </summary>
	internal static readonly XSharp.__Symbol _currentbuilding = new XSharp.__Symbol("CURRENTBUILDING");
	internal static readonly XSharp.__Symbol _currentlevel1 = new XSharp.__Symbol("CURRENTLEVEL1");
	internal static readonly XSharp.__Symbol _currentlevel2 = new XSharp.__Symbol("CURRENTLEVEL2");
	internal static readonly XSharp.__Symbol _currentroom = new XSharp.__Symbol("CURRENTROOM");
	/// <summary>
	/// STATUS is a short text. STATUSICONINDEX, GETSTATUS and GETORDERSTATUS further down contain
	/// it but are separate symbols, each reached only through its own field.
	/// </summary>
	internal static readonly XSharp.__Symbol _status = new XSharp.__Symbol("STATUS");
	/// <summary>
	/// PURCHASEDATE is one of several texts ending in DATE: SELECTEDDATE, AGREEMENTDATE,
	/// DELIVERYDATE, CONFIRMEDDELIVERYDATE and RECEIVEDDATE come later. CONFIRMEDDELIVERYDATE has
	/// its own entry and is not DELIVERYDATE with a word put in front.
	/// </summary>
	internal static readonly XSharp.__Symbol _purchasedate = new XSharp.__Symbol("PURCHASEDATE");
	/// <summary>
	/// PRICE is the plain form. BUDGETPRICE, BUDGETPRICEOPTION, TENDERARTICLEPRICE,
	/// CURRENCYCALCULATEDPRICE, CORRECTEDPRICE, LIFETIMECOSTPRICE, NOPRICE and PRICECORRECTION are
	/// all declared separately. In PRICECORRECTION the word PRICE comes first, while in
	/// CORRECTEDPRICE it comes last.
	/// </summary>
	internal static readonly XSharp.__Symbol _price = new XSharp.__Symbol("PRICE");
	/// <summary>
	/// TRANSFERCOST and UPGRADECOST on the next line end in COST. The bare COST and GETCOSTFORTYPE
	/// appear much further down as separate entries.
	/// </summary>
	internal static readonly XSharp.__Symbol _transfercost = new XSharp.__Symbol("TRANSFERCOST");
	internal static readonly XSharp.__Symbol _upgradecost = new XSharp.__Symbol("UPGRADECOST");
	internal static readonly XSharp.__Symbol _value = new XSharp.__Symbol("VALUE");
	/// <summary>
	/// DIFFERENTSPECCOMMENT belongs to the texts ending in COMMENT. The others are
	/// CONSIGNATIONCOMMENT, OPENINGCOMMENT, SUPPLIERAPPROVEDCOMMENT, OFFERAPPROVEDCOMMENT,
	/// PROGRESSCOMMENT and LIFETIMECOMMENT, plus the bare COMMENT on the next line.
	/// </summary>
	internal static readonly XSharp.__Symbol _differentspeccomment = new XSharp.__Symbol("DIFFERENTSPECCOMMENT");
	internal static readonly XSharp.__Symbol _comment = new XSharp.__Symbol("COMMENT");
	internal static readonly XSharp.__Symbol _article = new XSharp.__Symbol("ARTICLE");
	/// <summary>
	/// EXISTINGARTICLE sits beside other texts ending in ARTICLE: OFFEREDARTICLE,
	/// NEWOFFEREDARTICLE, PARTOFOFFEREDARTICLE, PLANNEDARTICLE and TENDERARTICLE. The qualifier is
	/// always in front, and each text has its own entry.
	/// </summary>
	internal static readonly XSharp.__Symbol _existingarticle = new XSharp.__Symbol("EXISTINGARTICLE");
	internal static readonly XSharp.__Symbol _na = new XSharp.__Symbol("NA");
	/// <summary>
	/// SEARCH is the shortest of the search texts. EXACTSEARCH, SAVEDSEARCH, SEARCHBAND,
	/// SEARCHLEVELITEM, SEARCHROOMADVANCED, SEARCHDROPDOWNMENU and SEARCHVIEWWINDOWRESULT each need
	/// their own field, whether the extra word comes before or after SEARCH.
	/// </summary>
	internal static readonly XSharp.__Symbol _search = new XSharp.__Symbol("SEARCH");
	/// <summary>
	/// CHOOSE begins a family: CHOOSEROOM, CHOOSEOFFEREDARTICLE, CHOOSEFILE, CHOOSEFOLDERS,
	/// CHOOSETDBITEMS and CHOOSEDEFAULTCONTRACTNO come later. ARTICLEFIELDCHOOSEN and
	/// RFPFIELDCHOOSEN use a different form of the word at the end and are not part of this prefix
	/// family.
	/// </summary>
	internal static readonly XSharp.__Symbol _choose = new XSharp.__Symbol("CHOOSE");
	internal static readonly XSharp.__Symbol _articlenumber = new XSharp.__Symbol("ARTICLENUMBER");
	/// <summary>
	/// DBITEM and the two DBRECORDLISTWINDOW texts begin with DB. The many texts that begin with
	/// TDB, such as TDBSYSTEM and TDBCOMPONENT, carry an extra leading letter and share no field
	/// with these.
	/// </summary>
	internal static readonly XSharp.__Symbol _dbitem = new XSharp.__Symbol("DBITEM");
	/// <summary>
	/// SHOWALL and SHOWREFERENCE start a family that continues with SHOWLEFT, SHOWABOVE,
	/// SHOWCONSIGNATIONLOG and SHOWFULLLOG. SWITCHSHOWNOTE and SWITCHSHOWPICTURE contain SHOW
	/// inside and are separate again.
	/// </summary>
	internal static readonly XSharp.__Symbol _showall = new XSharp.__Symbol("SHOWALL");
	internal static readonly XSharp.__Symbol _showreference = new XSharp.__Symbol("SHOWREFERENCE");
	/// <summary>
	/// The text starts with an underscore, so the field name gets a second one: "_UPDATEITEM" is
	/// reached as __updateitem. The leading underscore is part of the symbol, so "_UPDATEITEM" and
	/// a plain "UPDATEITEM" would never compare equal. "UPDATE" on the next line is a separate
	/// symbol again.
	/// </summary>
	internal static readonly XSharp.__Symbol __updateitem = new XSharp.__Symbol("_UPDATEITEM");
	/// <summary>
	/// UPDATE is the bare word. UPDATETREELEVELITEM further down starts with it but is its own
	/// symbol.
	/// </summary>
	internal static readonly XSharp.__Symbol _update = new XSharp.__Symbol("UPDATE");
	/// <summary>
	/// "DBRECORDLISTWINDOW2" and "DBRECORDLISTWINDOW" on the next line differ only by the trailing
	/// digit. They are two distinct symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _dbrecordlistwindow2 = new XSharp.__Symbol("DBRECORDLISTWINDOW2");
	internal static readonly XSharp.__Symbol _dbrecordlistwindow = new XSharp.__Symbol("DBRECORDLISTWINDOW");
	/// <summary>
	/// ARTICLEOCCURRENCE is one of several occurrence texts: ROOMARTICLEOCCURRENCE,
	/// PURCHASEOCCURRENCE, OCCURRENCEID, the plural OCCURRENCES, NOOCCURRENCES and
	/// AGGREGATEDOCCURRENCECHANGED. Singular and plural are separate entries, so OCCURRENCES is not
	/// reached through this field.
	/// </summary>
	internal static readonly XSharp.__Symbol _articleoccurrence = new XSharp.__Symbol("ARTICLEOCCURRENCE");
	internal static readonly XSharp.__Symbol _articlelevel = new XSharp.__Symbol("ARTICLELEVEL");
	/// <summary>
	/// DYNAMICMENU is one of many texts ending in MENU, alongside ROOMMENU, RFPCREATIONMENU,
	/// SEARCHDROPDOWNMENU, TENDERSUBGROUPMENU, FPTREECONTEXTMENU and __menu. FPADDITEMDYNMENU ends
	/// in DYNMENU, not DYNAMICMENU, so it is a different text from this one.
	/// </summary>
	internal static readonly XSharp.__Symbol _dynamicmenu = new XSharp.__Symbol("DYNAMICMENU");
	internal static readonly XSharp.__Symbol _setviewfilter = new XSharp.__Symbol("SETVIEWFILTER");
	/// <summary>
	/// LEVELSELECTIONCHANGED is one of the texts ending in CHANGED, with RULECHANGED,
	/// LISTSELECTIONCHANGED, NAVIGATIONTABCHANGED, TREEFILTERCHANGED, STANDARDCOMPONENTCHANGED,
	/// SPESIFICATIONDATACHANGED, HASCHANGED and the bare CHANGED. None is built from another.
	/// </summary>
	internal static readonly XSharp.__Symbol _levelselectionchanged = new XSharp.__Symbol("LEVELSELECTIONCHANGED");
	/// <summary>
	/// TEXTVALUE puts TEXT before VALUE and is unrelated, as a symbol, to the VALUE family. Texts
	/// such as ISODATETIMETEXT and REVISIONTEXT put TEXT last instead.
	/// </summary>
	internal static readonly XSharp.__Symbol _textvalue = new XSharp.__Symbol("TEXTVALUE");
	internal static readonly XSharp.__Symbol _viewtype = new XSharp.__Symbol("VIEWTYPE");
	/// <summary>
	/// LEVELITEM appears at the end of longer texts too: TDBLEVELITEM, DUMMYLEVELITEM,
	/// SEARCHLEVELITEM, UPDATETREELEVELITEM and SETFILTERONCURRENTLEVELITEM. Each of those has its
	/// own field, and none matches this one.
	/// </summary>
	internal static readonly XSharp.__Symbol _levelitem = new XSharp.__Symbol("LEVELITEM");
	/// <summary>
	/// FIELDCACHE belongs to the texts ending in CACHE, with GROUPCACHE, FLAGCACHE and
	/// GROUPELEMENTCACHE further down. GUICACHECONTAINERLEVEL and its relatives have CACHE in the
	/// middle and form a separate set.
	/// </summary>
	internal static readonly XSharp.__Symbol _fieldcache = new XSharp.__Symbol("FIELDCACHE");
	/// <summary>
	/// The prefix and its underscore are part of the text here, as in "CB_COUNTDOWN", "F_OPERATOR"
	/// and "CB_SEVERITY". A match needs the prefixed text, not the bare word.
	/// </summary>
	internal static readonly XSharp.__Symbol _cb_countdown = new XSharp.__Symbol("CB_COUNTDOWN");
	internal static readonly XSharp.__Symbol _f_operator = new XSharp.__Symbol("F_OPERATOR");
	internal static readonly XSharp.__Symbol _cb_severity = new XSharp.__Symbol("CB_SEVERITY");
	/// <summary>
	/// RULECHANGED stands alone here. RULERUNWINDOWMENU and RULERUNWINDOWSUBCONTEXTMENU also begin
	/// with RULE but continue with RUNWINDOW.
	/// </summary>
	internal static readonly XSharp.__Symbol _rulechanged = new XSharp.__Symbol("RULECHANGED");
	/// <summary>
	/// ARTICLEFIELDCHOOSEN and RFPFIELDCHOOSEN on the next line form a pair, with FIELD joined to
	/// the word before it. The underscored F_ARTICLE_FIELD, F_RFP_FIELD, L_ARTICLE_FIELD and
	/// L_RFP_FIELD texts are four more symbols that do not match these.
	/// </summary>
	internal static readonly XSharp.__Symbol _articlefieldchoosen = new XSharp.__Symbol("ARTICLEFIELDCHOOSEN");
	internal static readonly XSharp.__Symbol _rfpfieldchoosen = new XSharp.__Symbol("RFPFIELDCHOOSEN");
	/// <summary>
	/// "ID" is a symbol on its own. "ARTICLE_ID", "ROOM_ID", "SUPPLIER_ID" and "TENDER_ID" are
	/// separate texts, not "ID" combined with another word.
	/// </summary>
	internal static readonly XSharp.__Symbol _id = new XSharp.__Symbol("ID");
	/// <summary>
	/// RUNUNDER and RUNOVER on the next line are a pair. RUNNO further down shares the RUN start
	/// but has its own entry.
	/// </summary>
	internal static readonly XSharp.__Symbol _rununder = new XSharp.__Symbol("RUNUNDER");
	internal static readonly XSharp.__Symbol _runover = new XSharp.__Symbol("RUNOVER");
	internal static readonly XSharp.__Symbol _article_id = new XSharp.__Symbol("ARTICLE_ID");
	internal static readonly XSharp.__Symbol _room_id = new XSharp.__Symbol("ROOM_ID");
	/// <summary>
	/// RULERUNWINDOWMENU and RULERUNWINDOWSUBCONTEXTMENU share the RULERUNWINDOW start. The longer
	/// one inserts SUBCONTEXT before MENU, so it is not the shorter text with a word appended.
	/// </summary>
	internal static readonly XSharp.__Symbol _rulerunwindowmenu = new XSharp.__Symbol("RULERUNWINDOWMENU");
	internal static readonly XSharp.__Symbol _rulerunwindowsubcontextmenu = new XSharp.__Symbol("RULERUNWINDOWSUBCONTEXTMENU");
	/// <summary>
	/// EDITRFP and EDITARTICLE start the EDIT family. EDIT, EDITALL, EDITED, EDITROOMNAMES,
	/// EDITSENDT and the EDITEQUIPMENT texts follow, and each is a separate symbol.
	/// </summary>
	internal static readonly XSharp.__Symbol _editrfp = new XSharp.__Symbol("EDITRFP");
	internal static readonly XSharp.__Symbol _editarticle = new XSharp.__Symbol("EDITARTICLE");
	/// <summary>
	/// MULTIPLEEQUIPMENTLISTS has a variant with LISTTYPE appended, MULTIPLEEQUIPMENTLISTSLISTTYPE,
	/// a few lines down. Both are kept as entries, and the LISTTYPE form is not derived from the
	/// base.
	/// </summary>
	internal static readonly XSharp.__Symbol _multipleequipmentlists = new XSharp.__Symbol("MULTIPLEEQUIPMENTLISTS");
	/// <summary>
	/// EDITEQUIPMENTINROOM has no LISTTYPE variant in this class. Only MULTIPLEEQUIPMENTLISTS and
	/// EDITEQUIPMENTINEQUIPENTROOM have one.
	/// </summary>
	internal static readonly XSharp.__Symbol _editequipmentinroom = new XSharp.__Symbol("EDITEQUIPMENTINROOM");
	/// <summary>
	/// EDITEQUIPMENTINEQUIPENTROOM and EDITEQUIPMENTINROOM share their first words but differ after
	/// IN. The field name follows the text letter for letter, as does its LISTTYPE form two lines
	/// down.
	/// </summary>
	internal static readonly XSharp.__Symbol _editequipmentinequipentroom = new XSharp.__Symbol("EDITEQUIPMENTINEQUIPENTROOM");
	internal static readonly XSharp.__Symbol _multipleequipmentlistslisttype = new XSharp.__Symbol("MULTIPLEEQUIPMENTLISTSLISTTYPE");
	/// <summary>
	/// EDITEQUIPMENTINEQUIPENTROOMLISTTYPE is the base text of the entry two lines up with LISTTYPE
	/// appended, and it has its own entry.
	/// </summary>
	internal static readonly XSharp.__Symbol _editequipmentinequipentroomlisttype = new XSharp.__Symbol("EDITEQUIPMENTINEQUIPENTROOMLISTTYPE");
	/// <summary>
	/// The F_, GB_, L_, ML_ and PB_ entries from here on keep their prefix inside the text, so the
	/// fields carry it too, as in _f_article_field and _l_article_field.
	/// </summary>
	internal static readonly XSharp.__Symbol _f_article_field = new XSharp.__Symbol("F_ARTICLE_FIELD");
	internal static readonly XSharp.__Symbol _f_rfp_field = new XSharp.__Symbol("F_RFP_FIELD");
	/// <summary>
	/// GB_RFP and GB_ARTICLE on the next line are the only GB_ texts. They pair by their second
	/// word with the F_ and L_ field texts.
	/// </summary>
	internal static readonly XSharp.__Symbol _gb_rfp = new XSharp.__Symbol("GB_RFP");
	internal static readonly XSharp.__Symbol _gb_article = new XSharp.__Symbol("GB_ARTICLE");
	/// <summary>
	/// L_OPERATOR pairs with F_OPERATOR, which is declared higher up. The same word under the two
	/// prefixes gives two symbols, and each has its own field.
	/// </summary>
	internal static readonly XSharp.__Symbol _l_operator = new XSharp.__Symbol("L_OPERATOR");
	internal static readonly XSharp.__Symbol _l_rfp_field = new XSharp.__Symbol("L_RFP_FIELD");
	internal static readonly XSharp.__Symbol _l_article_field = new XSharp.__Symbol("L_ARTICLE_FIELD");
	/// <summary>
	/// ML_TEXT and L_TEXT, a few lines down, differ only by the leading M and are two symbols.
	/// ML_TEXT_REVERT extends ML_TEXT but still has its own entry.
	/// </summary>
	internal static readonly XSharp.__Symbol _ml_text = new XSharp.__Symbol("ML_TEXT");
	/// <summary>
	/// PB_CLEAR has no bare CLEAR counterpart in this class. The nearest plain text, CLEARFILTER,
	/// is a different symbol.
	/// </summary>
	internal static readonly XSharp.__Symbol _pb_clear = new XSharp.__Symbol("PB_CLEAR");
	internal static readonly XSharp.__Symbol _pb_cancel = new XSharp.__Symbol("PB_CANCEL");
	/// <summary>
	/// "PB_OK" and "OK" (field _ok) are different symbols. The same holds for "PB_CANCEL" and
	/// "CANCEL".
	/// </summary>
	internal static readonly XSharp.__Symbol _pb_ok = new XSharp.__Symbol("PB_OK");
	internal static readonly XSharp.__Symbol _l_text = new XSharp.__Symbol("L_TEXT");
	/// <summary>
	/// L_SEVERITY pairs with CB_SEVERITY higher up. As with the other prefixed entries, the prefix
	/// is part of the text to be matched.
	/// </summary>
	internal static readonly XSharp.__Symbol _l_severity = new XSharp.__Symbol("L_SEVERITY");
	/// <summary>
	/// "ML_TEXT_REVERT" and "L_TEXT_REVERSE" on the next line are two independent texts. Each must
	/// be used exactly as written.
	/// </summary>
	internal static readonly XSharp.__Symbol _ml_text_revert = new XSharp.__Symbol("ML_TEXT_REVERT");
	internal static readonly XSharp.__Symbol _l_text_reverse = new XSharp.__Symbol("L_TEXT_REVERSE");
	/// <summary>
	/// INTEGRETYRULEEDITWINDOW is one of many texts ending in WINDOW. Its field name follows the
	/// text letter for letter, in line with the naming rule at the top of the class.
	/// </summary>
	internal static readonly XSharp.__Symbol _integretyruleeditwindow = new XSharp.__Symbol("INTEGRETYRULEEDITWINDOW");
	internal static readonly XSharp.__Symbol _windows = new XSharp.__Symbol("WINDOWS");
	internal static readonly XSharp.__Symbol _searchdropdownmenu = new XSharp.__Symbol("SEARCHDROPDOWNMENU");
	/// <summary>
	/// ADDFIELD and ADDMENUCOMMAND start with ADD, and the bare ADD is declared further down. All
	/// three are separate entries.
	/// </summary>
	internal static readonly XSharp.__Symbol _addfield = new XSharp.__Symbol("ADDFIELD");
	/// <summary>
	/// GUICACHECONTAINERLEVEL, GROUPELEMENTCACHECONTAINERLEVEL two lines down and
	/// GUICACHECONTAINERTOPLEVEL further on all end in LEVEL. TOPLEVEL there is one word in the
	/// text, not the LEVEL text with TOP put in front.
	/// </summary>
	internal static readonly XSharp.__Symbol _guicachecontainerlevel = new XSharp.__Symbol("GUICACHECONTAINERLEVEL");
	/// <summary>
	/// FPTREECONTEXTMENU and FPADDITEMDYNMENU further down share the FP start. They are kept as
	/// written, with FP joined to the next word and no underscore.
	/// </summary>
	internal static readonly XSharp.__Symbol _fptreecontextmenu = new XSharp.__Symbol("FPTREECONTEXTMENU");
	internal static readonly XSharp.__Symbol _groupelementcachecontainerlevel = new XSharp.__Symbol("GROUPELEMENTCACHECONTAINERLEVEL");
	/// <summary>
	/// SWITCHSHOWNOTE, SWITCHSHOWPICTURE and SWITCHEXPANDTREE share the SWITCH start. The two
	/// SWITCHSHOW texts do not match the separate SHOW texts.
	/// </summary>
	internal static readonly XSharp.__Symbol _switchshownote = new XSharp.__Symbol("SWITCHSHOWNOTE");
	internal static readonly XSharp.__Symbol _switchshowpicture = new XSharp.__Symbol("SWITCHSHOWPICTURE");
	/// <summary>
	/// REMOVESELECTEDELEMENT is one of the REMOVE texts, with REMOVE, REMOVEINDIVIDUALS,
	/// REMOVEFROMCONSIGNATION, REMOVETDBITEM and REMOVEALLTDBITEM. REMOVEALLTDBITEM inserts ALL
	/// after REMOVE, so it does not extend REMOVETDBITEM.
	/// </summary>
	internal static readonly XSharp.__Symbol _removeselectedelement = new XSharp.__Symbol("REMOVESELECTEDELEMENT");
	internal static readonly XSharp.__Symbol _setfilteroncurrentlevelitem = new XSharp.__Symbol("SETFILTERONCURRENTLEVELITEM");
	/// <summary>
	/// CLEARFILTER belongs to the FILTER texts, with SETFILTER, SETVIEWFILTER,
	/// SETFILTERONCURRENTLEVELITEM, FILTERINSUBGROUP, TREEFILTERCHANGED and USERVIEWSFILTER. FILTER
	/// can sit at the start, in the middle or at the end of these texts.
	/// </summary>
	internal static readonly XSharp.__Symbol _clearfilter = new XSharp.__Symbol("CLEARFILTER");
	internal static readonly XSharp.__Symbol _showleft = new XSharp.__Symbol("SHOWLEFT");
	internal static readonly XSharp.__Symbol _showabove = new XSharp.__Symbol("SHOWABOVE");
	internal static readonly XSharp.__Symbol _switchexpandtree = new XSharp.__Symbol("SWITCHEXPANDTREE");
	/// <summary>
	/// ROOMLEVEL and ROOMLEVELTOPITEM on the next line, along with ABSTRACTROOMLEVEL further down,
	/// share ROOMLEVEL. TOPITEM also stands alone and ends TDBFOLDERTOPITEM and TDBSYSTEMTOPITEM.
	/// </summary>
	internal static readonly XSharp.__Symbol _roomlevel = new XSharp.__Symbol("ROOMLEVEL");
	internal static readonly XSharp.__Symbol _roomleveltopitem = new XSharp.__Symbol("ROOMLEVELTOPITEM");
	/// <summary>
	/// The EXPORTALL2 texts are separate from "EXPORT2EXCEL" and "EXPORT2WORD" further down. The
	/// "ALL" inside the text makes them different symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _exportall2excel = new XSharp.__Symbol("EXPORTALL2EXCEL");
	internal static readonly XSharp.__Symbol _exportall2word = new XSharp.__Symbol("EXPORTALL2WORD");
	/// <summary>
	/// NOTIFY is a single word. No NOTIFY variant is declared elsewhere in this class.
	/// </summary>
	internal static readonly XSharp.__Symbol _notify = new XSharp.__Symbol("NOTIFY");
	internal static readonly XSharp.__Symbol _updatetreelevelitem = new XSharp.__Symbol("UPDATETREELEVELITEM");
	internal static readonly XSharp.__Symbol _functionprogramdiagrampicture = new XSharp.__Symbol("FUNCTIONPROGRAMDIAGRAMPICTURE");
	/// <summary>
	/// SINLGEELEMENT and MULTIPLEELEMENT on the next line form a pair of singular texts. The
	/// TDBMULTIPLEELEMENTSTABWINDOW text further down uses the plural ELEMENTS and matches neither.
	/// </summary>
	internal static readonly XSharp.__Symbol _sinlgeelement = new XSharp.__Symbol("SINLGEELEMENT");
	internal static readonly XSharp.__Symbol _multipleelement = new XSharp.__Symbol("MULTIPLEELEMENT");
	internal static readonly XSharp.__Symbol _info = new XSharp.__Symbol("INFO");
	internal static readonly XSharp.__Symbol _abstractroomlevel = new XSharp.__Symbol("ABSTRACTROOMLEVEL");
	internal static readonly XSharp.__Symbol _fpadditemdynmenu = new XSharp.__Symbol("FPADDITEMDYNMENU");
	/// <summary>
	/// GROUPCACHE and GROUPELEMENTCACHE, three lines down, both begin with GROUP. GROUPELEMENTCACHE
	/// is not GROUPCACHE with a word inserted.
	/// </summary>
	internal static readonly XSharp.__Symbol _groupcache = new XSharp.__Symbol("GROUPCACHE");
	internal static readonly XSharp.__Symbol _flagcache = new XSharp.__Symbol("FLAGCACHE");
	internal static readonly XSharp.__Symbol _guicachecontainertoplevel = new XSharp.__Symbol("GUICACHECONTAINERTOPLEVEL");
	internal static readonly XSharp.__Symbol _groupelementcache = new XSharp.__Symbol("GROUPELEMENTCACHE");
	/// <summary>
	/// EDITED differs from EDIT and from EDITALL. Each form of the word has its own symbol.
	/// </summary>
	internal static readonly XSharp.__Symbol _edited = new XSharp.__Symbol("EDITED");
	/// <summary>
	/// OCCURRENCEID joins ID to the word before it with no underscore, unlike ARTICLE_ID or
	/// ROOM_ID. Both forms are declared, and they do not match each other.
	/// </summary>
	internal static readonly XSharp.__Symbol _occurrenceid = new XSharp.__Symbol("OCCURRENCEID");
	internal static readonly XSharp.__Symbol _code = new XSharp.__Symbol("CODE");
	/// <summary>
	/// "_BIMID" here and "BIMID" (field _bimid, further down) are two separate symbols that differ
	/// only by the leading underscore in the text. The double underscore in this field name is what
	/// keeps the two fields apart. Use the one whose exact text the receiving side expects.
	/// </summary>
	internal static readonly XSharp.__Symbol __bimid = new XSharp.__Symbol("_BIMID");
	/// <summary>
	/// QUANTITY is the base for ORDEREDQUANTITY, CONSIGNATIONQUANTITY, CHANGEQUANTITY and
	/// QUANTITYUNIT. Only QUANTITYUNIT puts the extra word after QUANTITY.
	/// </summary>
	internal static readonly XSharp.__Symbol _quantity = new XSharp.__Symbol("QUANTITY");
	internal static readonly XSharp.__Symbol _priority = new XSharp.__Symbol("PRIORITY");
	internal static readonly XSharp.__Symbol _owner = new XSharp.__Symbol("OWNER");
	/// <summary>
	/// EQUIPMENTLISTCATEGORY and OPENEQUIPMENTLIST, four lines down, both contain EQUIPMENTLIST.
	/// The MULTIPLEEQUIPMENTLISTS texts higher up use the plural.
	/// </summary>
	internal static readonly XSharp.__Symbol _equipmentlistcategory = new XSharp.__Symbol("EQUIPMENTLISTCATEGORY");
	/// <summary>
	/// OPEN is the bare word. OPENEQUIPMENTLIST, OPENOFFEREDARTICLE, OPENFILE, OPENMENUCOMMAND and
	/// DOOPENMENUCOMMAND are separate. DOOPENMENUCOMMAND puts DO in front of the text of
	/// OPENMENUCOMMAND.
	/// </summary>
	internal static readonly XSharp.__Symbol _open = new XSharp.__Symbol("OPEN");
	/// <summary>
	/// DELETEDROOMBAND and SEARCHBAND on the next line are the two texts ending in BAND.
	/// </summary>
	internal static readonly XSharp.__Symbol _deletedroomband = new XSharp.__Symbol("DELETEDROOMBAND");
	internal static readonly XSharp.__Symbol _searchband = new XSharp.__Symbol("SEARCHBAND");
	internal static readonly XSharp.__Symbol _openequipmentlist = new XSharp.__Symbol("OPENEQUIPMENTLIST");
	internal static readonly XSharp.__Symbol _zone = new XSharp.__Symbol("ZONE");
	internal static readonly XSharp.__Symbol _room = new XSharp.__Symbol("ROOM");
	internal static readonly XSharp.__Symbol _rfpcreationmenu = new XSharp.__Symbol("RFPCREATIONMENU");
	internal static readonly XSharp.__Symbol _roomsurfacetreatmentcreationmenu = new XSharp.__Symbol("ROOMSURFACETREATMENTCREATIONMENU");
	/// <summary>
	/// CHECKBOX, RADIOBUTTON, COMBOBOX and LISTVIEW further down are single joined words with no
	/// underscore, unlike the CB_ prefixed texts. CB_COUNTDOWN does not match COMBOBOX or CHECKBOX.
	/// </summary>
	internal static readonly XSharp.__Symbol _checkbox = new XSharp.__Symbol("CHECKBOX");
	/// <summary>
	/// CHILDGOTFOCUS, NOFOCUS and SETFOCUS all end in FOCUS but are separate symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _childgotfocus = new XSharp.__Symbol("CHILDGOTFOCUS");
	/// <summary>
	/// LIST, LISTVIEW and LISTVIEWISEMPTY form a chain in which each text starts with the one
	/// before it. They are still three symbols, and the chain does not reach LISTWINDOWCOMMON or
	/// the LISTSELECTIONCHANGED texts.
	/// </summary>
	internal static readonly XSharp.__Symbol _list = new XSharp.__Symbol("LIST");
	internal static readonly XSharp.__Symbol _searchviewwindowresult = new XSharp.__Symbol("SEARCHVIEWWINDOWRESULT");
	internal static readonly XSharp.__Symbol _roommenu = new XSharp.__Symbol("ROOMMENU");
	/// <summary>
	/// SAVE is the base for SAVEAS, SAVEALL, SAVED, SAVEDSEARCH and SAVEEVALUATION. SAVEDSEARCH
	/// starts with the text of SAVED, but each entry stays independent.
	/// </summary>
	internal static readonly XSharp.__Symbol _save = new XSharp.__Symbol("SAVE");
	internal static readonly XSharp.__Symbol _standardroom = new XSharp.__Symbol("STANDARDROOM");
	/// <summary>
	/// ROOMFUNCTIONNUMBER and ARCITECTNUMBER on the next line end in NUMBER. The combined
	/// ROOMFUNCNOANDARCHITECTNO further down uses FUNC, NO and a different spelling of the second
	/// word, so neither of these two is contained in it.
	/// </summary>
	internal static readonly XSharp.__Symbol _roomfunctionnumber = new XSharp.__Symbol("ROOMFUNCTIONNUMBER");
	internal static readonly XSharp.__Symbol _arcitectnumber = new XSharp.__Symbol("ARCITECTNUMBER");
	internal static readonly XSharp.__Symbol _fullname = new XSharp.__Symbol("FULLNAME");
	internal static readonly XSharp.__Symbol _radiobutton = new XSharp.__Symbol("RADIOBUTTON");
	/// <summary>
	/// ROOMNAMERECORDNAME, ROOMNAME and EDITROOMNAMES are three separate texts. EDITROOMNAMES uses
	/// the plural.
	/// </summary>
	internal static readonly XSharp.__Symbol _roomnamerecordname = new XSharp.__Symbol("ROOMNAMERECORDNAME");
	internal static readonly XSharp.__Symbol _listview = new XSharp.__Symbol("LISTVIEW");
	/// <summary>
	/// GETITEMATTRIBUTES ends in the plural, while GETARTICLEATTRIBUTE and DYNAMICIMPORTATTRIBUTE
	/// end in the singular. The GET texts, including GETSTATUS, GETDYNDATA and
	/// GETEVALUATIONMATRIXVALUE, are all listed one by one.
	/// </summary>
	internal static readonly XSharp.__Symbol _getitemattributes = new XSharp.__Symbol("GETITEMATTRIBUTES");
	/// <summary>
	/// NOSIMULAR and NOOCCURRENCES start a set of texts beginning with NO, joined to the next word.
	/// NO_ITEMS_SELECTED keeps underscores, so its field is _no_items_selected.
	/// </summary>
	internal static readonly XSharp.__Symbol _nosimular = new XSharp.__Symbol("NOSIMULAR");
	internal static readonly XSharp.__Symbol _nooccurrences = new XSharp.__Symbol("NOOCCURRENCES");
	internal static readonly XSharp.__Symbol _edit = new XSharp.__Symbol("EDIT");
	internal static readonly XSharp.__Symbol _addmenucommand = new XSharp.__Symbol("ADDMENUCOMMAND");
	/// <summary>
	/// DELETE has the longer DELETEALL further down, and DELETEDROOMBAND higher up also starts with
	/// DELETE. Each is its own entry.
	/// </summary>
	internal static readonly XSharp.__Symbol _delete = new XSharp.__Symbol("DELETE");
	/// <summary>
	/// "VAL" and "VALUE" (field _value) are compared on their whole text, so neither one matches
	/// the other.
	/// </summary>
	internal static readonly XSharp.__Symbol _val = new XSharp.__Symbol("VAL");
	internal static readonly XSharp.__Symbol _drawingname = new XSharp.__Symbol("DRAWINGNAME");
	internal static readonly XSharp.__Symbol _nodescs = new XSharp.__Symbol("NODESCS");
	/// <summary>
	/// PROGRAMMEDSQM and ACTUALSQM on the next line are the only texts ending in SQM.
	/// </summary>
	internal static readonly XSharp.__Symbol _programmedsqm = new XSharp.__Symbol("PROGRAMMEDSQM");
	internal static readonly XSharp.__Symbol _actualsqm = new XSharp.__Symbol("ACTUALSQM");
	internal static readonly XSharp.__Symbol _projectname = new XSharp.__Symbol("PROJECTNAME");
	internal static readonly XSharp.__Symbol _editroomnames = new XSharp.__Symbol("EDITROOMNAMES");
	/// <summary>
	/// EMAIL and HOMEPAGE start a run of single-word texts through COUNTRY. The digits and words in
	/// them are part of the text, so the field for each is found by lowering the case and adding an
	/// underscore.
	/// </summary>
	internal static readonly XSharp.__Symbol _email = new XSharp.__Symbol("EMAIL");
	internal static readonly XSharp.__Symbol _homepage = new XSharp.__Symbol("HOMEPAGE");
	/// <summary>
	/// PHONE1 and PHONE2, and FAX1 and FAX2 two lines later, number from 1. The address pair
	/// numbers differently: ADRESS has no digit and its second text is ADRESS2. So the second phone
	/// is _phone2, and the second address is _adress2.
	/// </summary>
	internal static readonly XSharp.__Symbol _phone1 = new XSharp.__Symbol("PHONE1");
	internal static readonly XSharp.__Symbol _phone2 = new XSharp.__Symbol("PHONE2");
	internal static readonly XSharp.__Symbol _fax1 = new XSharp.__Symbol("FAX1");
	internal static readonly XSharp.__Symbol _fax2 = new XSharp.__Symbol("FAX2");
	internal static readonly XSharp.__Symbol _orgno = new XSharp.__Symbol("ORGNO");
	internal static readonly XSharp.__Symbol _business = new XSharp.__Symbol("BUSINESS");
	internal static readonly XSharp.__Symbol _adress = new XSharp.__Symbol("ADRESS");
	internal static readonly XSharp.__Symbol _adress2 = new XSharp.__Symbol("ADRESS2");
	internal static readonly XSharp.__Symbol _country = new XSharp.__Symbol("COUNTRY");
	internal static readonly XSharp.__Symbol _note = new XSharp.__Symbol("NOTE");
	/// <summary>
	/// FIRSTNAME and LASTNAME pair. FULLNAME higher up is a third, separate text.
	/// </summary>
	internal static readonly XSharp.__Symbol _firstname = new XSharp.__Symbol("FIRSTNAME");
	internal static readonly XSharp.__Symbol _lastname = new XSharp.__Symbol("LASTNAME");
	internal static readonly XSharp.__Symbol _position = new XSharp.__Symbol("POSITION");
	/// <summary>
	/// PHONEWORK and PHONECELL put a word after PHONE instead of a digit. FAX two lines down has
	/// neither a digit nor a word, so it is distinct from FAX1 and FAX2.
	/// </summary>
	internal static readonly XSharp.__Symbol _phonework = new XSharp.__Symbol("PHONEWORK");
	internal static readonly XSharp.__Symbol _phonecell = new XSharp.__Symbol("PHONECELL");
	internal static readonly XSharp.__Symbol _fax = new XSharp.__Symbol("FAX");
	internal static readonly XSharp.__Symbol _offeredarticle = new XSharp.__Symbol("OFFEREDARTICLE");
	internal static readonly XSharp.__Symbol _doopenmenucommand = new XSharp.__Symbol("DOOPENMENUCOMMAND");
	internal static readonly XSharp.__Symbol _aggregatedoccurrencechanged = new XSharp.__Symbol("AGGREGATEDOCCURRENCECHANGED");
	/// <summary>
	/// The value group uses plain concatenation: VALUE, VALUEOPTION, SUMVALUE. The order variants
	/// put the extra word in front: ORDERVALUE, ADDITIONORDERVALUE, SUMORDERVALUE.
	/// </summary>
	internal static readonly XSharp.__Symbol _valueoption = new XSharp.__Symbol("VALUEOPTION");
	internal static readonly XSharp.__Symbol _sumvalue = new XSharp.__Symbol("SUMVALUE");
	internal static readonly XSharp.__Symbol _ordervalue = new XSharp.__Symbol("ORDERVALUE");
	internal static readonly XSharp.__Symbol _additionordervalue = new XSharp.__Symbol("ADDITIONORDERVALUE");
	internal static readonly XSharp.__Symbol _sumordervalue = new XSharp.__Symbol("SUMORDERVALUE");
	/// <summary>
	/// SUMPURCHASE and SUMOPTION on the next line put SUM in front of a single word, as SUMVALUE
	/// does. Elsewhere OPENINGSUM and TOTALSUM put SUM at the end.
	/// </summary>
	internal static readonly XSharp.__Symbol _sumpurchase = new XSharp.__Symbol("SUMPURCHASE");
	internal static readonly XSharp.__Symbol _sumoption = new XSharp.__Symbol("SUMOPTION");
	/// <summary>
	/// "NO" and "NA" (field _na) are short, distinct symbols. A one-letter difference gives a
	/// different symbol.
	/// </summary>
	internal static readonly XSharp.__Symbol _no = new XSharp.__Symbol("NO");
	/// <summary>
	/// SUPPLIERNAME joins NAME to the word before it. MANUFACTURERNAME, PROJECTNAME,
	/// TENDERARTICLENAME and CLASSIFICATIONNAME follow the same joined form.
	/// </summary>
	internal static readonly XSharp.__Symbol _suppliername = new XSharp.__Symbol("SUPPLIERNAME");
	internal static readonly XSharp.__Symbol _selecteddate = new XSharp.__Symbol("SELECTEDDATE");
	internal static readonly XSharp.__Symbol _agreementdate = new XSharp.__Symbol("AGREEMENTDATE");
	/// <summary>
	/// CHECKED is a C# keyword when written in lower case. The leading underscore that every field
	/// name receives makes _checked a legal identifier. LOCKED on the next line needs no such help
	/// but follows the same rule.
	/// </summary>
	internal static readonly XSharp.__Symbol _checked = new XSharp.__Symbol("CHECKED");
	internal static readonly XSharp.__Symbol _locked = new XSharp.__Symbol("LOCKED");
	/// <summary>
	/// OAALTERNATIVES is its own text and is not reached through any of the ALTERNATIV... entries.
	/// </summary>
	internal static readonly XSharp.__Symbol _oaalternatives = new XSharp.__Symbol("OAALTERNATIVES");
	/// <summary>
	/// RELOAD is distinct from RELOADSTANDARDCOMPONENTDATA further down, which begins with it.
	/// </summary>
	internal static readonly XSharp.__Symbol _reload = new XSharp.__Symbol("RELOAD");
	internal static readonly XSharp.__Symbol _occursin = new XSharp.__Symbol("OCCURSIN");
	internal static readonly XSharp.__Symbol _purchaseoccurrence = new XSharp.__Symbol("PURCHASEOCCURRENCE");
	/// <summary>
	/// AGREEMENTOIRALTERNATIVEMENU starts a run of texts beginning with AGREEMENT that lasts
	/// through AGREEMENTCOSTSUMWINDOW. Most of these end in WINDOW, and AGREEMENTSUPPLIER does not.
	/// </summary>
	internal static readonly XSharp.__Symbol _agreementoiralternativemenu = new XSharp.__Symbol("AGREEMENTOIRALTERNATIVEMENU");
	internal static readonly XSharp.__Symbol _agreementdetailwindow = new XSharp.__Symbol("AGREEMENTDETAILWINDOW");
	internal static readonly XSharp.__Symbol _agreementarticlesplitwindow = new XSharp.__Symbol("AGREEMENTARTICLESPLITWINDOW");
	internal static readonly XSharp.__Symbol _agreementindividualsplitwindow = new XSharp.__Symbol("AGREEMENTINDIVIDUALSPLITWINDOW");
	internal static readonly XSharp.__Symbol _agreementsupplier = new XSharp.__Symbol("AGREEMENTSUPPLIER");
	internal static readonly XSharp.__Symbol _agreementcostsumwindow = new XSharp.__Symbol("AGREEMENTCOSTSUMWINDOW");
	/// <summary>
	/// PROPERTIES and DOCUMENTS on the next line are plurals with no singular entry.
	/// MENUCOMMANDPROPERTIES further down holds PROPERTIES at its end as a separate text.
	/// </summary>
	internal static readonly XSharp.__Symbol _properties = new XSharp.__Symbol("PROPERTIES");
	internal static readonly XSharp.__Symbol _documents = new XSharp.__Symbol("DOCUMENTS");
	internal static readonly XSharp.__Symbol _partofofferedarticle = new XSharp.__Symbol("PARTOFOFFEREDARTICLE");
	/// <summary>
	/// MODELNO and MODELNAME on the next line extend MODEL, declared near the top. All three are
	/// separate symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _modelno = new XSharp.__Symbol("MODELNO");
	internal static readonly XSharp.__Symbol _modelname = new XSharp.__Symbol("MODELNAME");
	internal static readonly XSharp.__Symbol _fabricate = new XSharp.__Symbol("FABRICATE");
	/// <summary>
	/// CURRENCY is distinct from CURRENCYCALCULATEDPRICE further down, which begins with it.
	/// </summary>
	internal static readonly XSharp.__Symbol _currency = new XSharp.__Symbol("CURRENCY");
	internal static readonly XSharp.__Symbol _chooseroom = new XSharp.__Symbol("CHOOSEROOM");
	/// <summary>
	/// TENDERARTICLENUMBER belongs with TENDERARTICLE, TENDERARTICLENAME and TENDERARTICLEPRICE,
	/// and with the TENDERARTICLE...WINDOW texts. Each is listed in full.
	/// </summary>
	internal static readonly XSharp.__Symbol _tenderarticlenumber = new XSharp.__Symbol("TENDERARTICLENUMBER");
	internal static readonly XSharp.__Symbol _newofferedarticle = new XSharp.__Symbol("NEWOFFEREDARTICLE");
	internal static readonly XSharp.__Symbol _chooseofferedarticle = new XSharp.__Symbol("CHOOSEOFFEREDARTICLE");
	/// <summary>
	/// GENERATEINDIVIDUALS and REMOVEINDIVIDUALS on the next line are a pair. INDIVID further down
	/// is a shorter, separate text.
	/// </summary>
	internal static readonly XSharp.__Symbol _generateindividuals = new XSharp.__Symbol("GENERATEINDIVIDUALS");
	internal static readonly XSharp.__Symbol _removeindividuals = new XSharp.__Symbol("REMOVEINDIVIDUALS");
	/// <summary>
	/// PRINTLABEL and LABEL further down are two symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _printlabel = new XSharp.__Symbol("PRINTLABEL");
	/// <summary>
	/// ITEM is the bare word. DBITEM, LEVELITEM, TOPITEM and REMOVETDBITEM end in ITEM and are
	/// distinct from it.
	/// </summary>
	internal static readonly XSharp.__Symbol _item = new XSharp.__Symbol("ITEM");
	/// <summary>
	/// The leading underscore belongs to the text, so "_MENU" gets the field __menu by the same
	/// rule as __updateitem and __bimid.
	/// </summary>
	internal static readonly XSharp.__Symbol __menu = new XSharp.__Symbol("_MENU");
	internal static readonly XSharp.__Symbol _changequantity = new XSharp.__Symbol("CHANGEQUANTITY");
	internal static readonly XSharp.__Symbol _roomtext = new XSharp.__Symbol("ROOMTEXT");
	internal static readonly XSharp.__Symbol _articletext = new XSharp.__Symbol("ARTICLETEXT");
	/// <summary>
	/// Four separate texts exist for related numbers: "ALTERNATIVID" here, plus "ALTID",
	/// "ALTERNATIVETONO" and "ALTERNATIVENO" further down. None of them is an alias of another.
	/// </summary>
	internal static readonly XSharp.__Symbol _alternativid = new XSharp.__Symbol("ALTERNATIVID");
	internal static readonly XSharp.__Symbol _serialno = new XSharp.__Symbol("SERIALNO");
	internal static readonly XSharp.__Symbol _currenttext = new XSharp.__Symbol("CURRENTTEXT");
	/// <summary>
	/// FOLLOWUP is the base for FOLLOWUPBY and FOLLOWUPDEADLINE. DEADLINEFROM and DEADLINETO
	/// further down put DEADLINE first.
	/// </summary>
	internal static readonly XSharp.__Symbol _followup = new XSharp.__Symbol("FOLLOWUP");
	internal static readonly XSharp.__Symbol _followupby = new XSharp.__Symbol("FOLLOWUPBY");
	internal static readonly XSharp.__Symbol _followupdeadline = new XSharp.__Symbol("FOLLOWUPDEADLINE");
	/// <summary>
	/// ADDITIONORDER is separate from ADDITIONORDERVALUE and ADDITIONORDERARTICLESPLITWINDOW, which
	/// begin with it.
	/// </summary>
	internal static readonly XSharp.__Symbol _additionorder = new XSharp.__Symbol("ADDITIONORDER");
	/// <summary>
	/// SHOWCONSIGNATIONLOG belongs to the CONSIGNATION texts, with REMOVEFROMCONSIGNATION,
	/// NOTINCONSIGNATION, CONSIGNATIONCOMMENT, CONSIGNATIONQUANTITY and the CONSIGNATION windows.
	/// </summary>
	internal static readonly XSharp.__Symbol _showconsignationlog = new XSharp.__Symbol("SHOWCONSIGNATIONLOG");
	/// <summary>
	/// This long text is a symbol value like every other entry. Nothing in this class checks
	/// whether any member with that name exists anywhere.
	/// </summary>
	internal static readonly XSharp.__Symbol _notanexistingmethodthismustbecoughtinmenucommand = new XSharp.__Symbol("NOTANEXISTINGMETHODTHISMUSTBECOUGHTINMENUCOMMAND");
	internal static readonly XSharp.__Symbol _editall = new XSharp.__Symbol("EDITALL");
	/// <summary>
	/// RECEIVED is distinct from RECEIVEDDATE and RECEIVEDISODATETIMETEXT, which begin with it.
	/// </summary>
	internal static readonly XSharp.__Symbol _received = new XSharp.__Symbol("RECEIVED");
	internal static readonly XSharp.__Symbol _removefromconsignation = new XSharp.__Symbol("REMOVEFROMCONSIGNATION");
	/// <summary>
	/// "ARTICLENO" and "ARTICLENUMBER" (field _articlenumber) are separate symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _articleno = new XSharp.__Symbol("ARTICLENO");
	internal static readonly XSharp.__Symbol _barcode = new XSharp.__Symbol("BARCODE");
	internal static readonly XSharp.__Symbol _changed = new XSharp.__Symbol("CHANGED");
	internal static readonly XSharp.__Symbol _deliverydate = new XSharp.__Symbol("DELIVERYDATE");
	internal static readonly XSharp.__Symbol _confirmeddeliverydate = new XSharp.__Symbol("CONFIRMEDDELIVERYDATE");
	internal static readonly XSharp.__Symbol _receiveddate = new XSharp.__Symbol("RECEIVEDDATE");
	internal static readonly XSharp.__Symbol _consignationcomment = new XSharp.__Symbol("CONSIGNATIONCOMMENT");
	internal static readonly XSharp.__Symbol _orderedquantity = new XSharp.__Symbol("ORDEREDQUANTITY");
	internal static readonly XSharp.__Symbol _consignationquantity = new XSharp.__Symbol("CONSIGNATIONQUANTITY");
	/// <summary>
	/// ORDER and AGREEMENT on the next line are bare words. Many longer texts begin with them, and
	/// each of those has its own field.
	/// </summary>
	internal static readonly XSharp.__Symbol _order = new XSharp.__Symbol("ORDER");
	internal static readonly XSharp.__Symbol _agreement = new XSharp.__Symbol("AGREEMENT");
	/// <summary>
	/// This is the plain "BIMID", not the underscored "_BIMID" held in __bimid. The two never stand
	/// in for each other.
	/// </summary>
	internal static readonly XSharp.__Symbol _bimid = new XSharp.__Symbol("BIMID");
	/// <summary>
	/// "ALTID" is its own short text, distinct from the longer ALTERNATIV... entries.
	/// </summary>
	internal static readonly XSharp.__Symbol _altid = new XSharp.__Symbol("ALTID");
	internal static readonly XSharp.__Symbol _deadlinefrom = new XSharp.__Symbol("DEADLINEFROM");
	internal static readonly XSharp.__Symbol _deadlineto = new XSharp.__Symbol("DEADLINETO");
	internal static readonly XSharp.__Symbol _notinconsignation = new XSharp.__Symbol("NOTINCONSIGNATION");
	/// <summary>
	/// The digit 2 inside EXPORT2EXCEL is kept in the field, _export2excel. IMPORTFROMEXCEL on the
	/// next line uses the word FROM instead, so the two do not mirror each other.
	/// </summary>
	internal static readonly XSharp.__Symbol _export2excel = new XSharp.__Symbol("EXPORT2EXCEL");
	internal static readonly XSharp.__Symbol _importfromexcel = new XSharp.__Symbol("IMPORTFROMEXCEL");
	internal static readonly XSharp.__Symbol _individ = new XSharp.__Symbol("INDIVID");
	internal static readonly XSharp.__Symbol _getorderstatus = new XSharp.__Symbol("GETORDERSTATUS");
	/// <summary>
	/// GETSTATUS and GETORDERSTATUS on the line above are separate. Neither matches STATUS.
	/// </summary>
	internal static readonly XSharp.__Symbol _getstatus = new XSharp.__Symbol("GETSTATUS");
	internal static readonly XSharp.__Symbol _consignationdetailwindow = new XSharp.__Symbol("CONSIGNATIONDETAILWINDOW");
	internal static readonly XSharp.__Symbol _consignationoccurrencesplitwindow = new XSharp.__Symbol("CONSIGNATIONOCCURRENCESPLITWINDOW");
	internal static readonly XSharp.__Symbol _history = new XSharp.__Symbol("HISTORY");
	internal static readonly XSharp.__Symbol _exactsearch = new XSharp.__Symbol("EXACTSEARCH");
	internal static readonly XSharp.__Symbol _nofocus = new XSharp.__Symbol("NOFOCUS");
	/// <summary>
	/// STATUSICONINDEX and OVERLAYICONINDEX on the next line are the two texts ending in ICONINDEX.
	/// </summary>
	internal static readonly XSharp.__Symbol _statusiconindex = new XSharp.__Symbol("STATUSICONINDEX");
	internal static readonly XSharp.__Symbol _overlayiconindex = new XSharp.__Symbol("OVERLAYICONINDEX");
	internal static readonly XSharp.__Symbol _plannedarticle = new XSharp.__Symbol("PLANNEDARTICLE");
	/// <summary>
	/// GENERATELIFETIMECOSTS ends in the plural COSTS. LIFETIMECOSTPRICE, LIFETIME and
	/// LIFETIMECOMMENT are separate.
	/// </summary>
	internal static readonly XSharp.__Symbol _generatelifetimecosts = new XSharp.__Symbol("GENERATELIFETIMECOSTS");
	internal static readonly XSharp.__Symbol _menucommandproperties = new XSharp.__Symbol("MENUCOMMANDPROPERTIES");
	internal static readonly XSharp.__Symbol _deleteall = new XSharp.__Symbol("DELETEALL");
	internal static readonly XSharp.__Symbol _year = new XSharp.__Symbol("YEAR");
	internal static readonly XSharp.__Symbol _getcostfortype = new XSharp.__Symbol("GETCOSTFORTYPE");
	/// <summary>
	/// "ISODATETIMETEXT" and "RECEIVEDISODATETIMETEXT" on the next line are separate. The second is
	/// not derived from the first at run time.
	/// </summary>
	internal static readonly XSharp.__Symbol _isodatetimetext = new XSharp.__Symbol("ISODATETIMETEXT");
	internal static readonly XSharp.__Symbol _receivedisodatetimetext = new XSharp.__Symbol("RECEIVEDISODATETIMETEXT");
	/// <summary>
	/// OPENINGSUM and TOTALSUM, a few lines down, put SUM at the end. This is the reverse of
	/// SUMVALUE and SUMOPTION.
	/// </summary>
	internal static readonly XSharp.__Symbol _openingsum = new XSharp.__Symbol("OPENINGSUM");
	internal static readonly XSharp.__Symbol _openingcomment = new XSharp.__Symbol("OPENINGCOMMENT");
	/// <summary>
	/// SUPPLIERAPPROVED and OFFERAPPROVED each have a COMMENT variant formed by appending COMMENT.
	/// All four are listed.
	/// </summary>
	internal static readonly XSharp.__Symbol _supplierapproved = new XSharp.__Symbol("SUPPLIERAPPROVED");
	internal static readonly XSharp.__Symbol _supplierapprovedcomment = new XSharp.__Symbol("SUPPLIERAPPROVEDCOMMENT");
	internal static readonly XSharp.__Symbol _offerapproved = new XSharp.__Symbol("OFFERAPPROVED");
	internal static readonly XSharp.__Symbol _offerapprovedcomment = new XSharp.__Symbol("OFFERAPPROVEDCOMMENT");
	internal static readonly XSharp.__Symbol _totalsum = new XSharp.__Symbol("TOTALSUM");
	internal static readonly XSharp.__Symbol _combobox = new XSharp.__Symbol("COMBOBOX");
	internal static readonly XSharp.__Symbol _manufacturername = new XSharp.__Symbol("MANUFACTURERNAME");
	internal static readonly XSharp.__Symbol _pricecorrection = new XSharp.__Symbol("PRICECORRECTION");
	internal static readonly XSharp.__Symbol _tenderarticlename = new XSharp.__Symbol("TENDERARTICLENAME");
	internal static readonly XSharp.__Symbol _alternativetono = new XSharp.__Symbol("ALTERNATIVETONO");
	internal static readonly XSharp.__Symbol _tenderarticleprice = new XSharp.__Symbol("TENDERARTICLEPRICE");
	internal static readonly XSharp.__Symbol _currencycalculatedprice = new XSharp.__Symbol("CURRENCYCALCULATEDPRICE");
	internal static readonly XSharp.__Symbol _correctedprice = new XSharp.__Symbol("CORRECTEDPRICE");
	internal static readonly XSharp.__Symbol _lifetimecostprice = new XSharp.__Symbol("LIFETIMECOSTPRICE");
	/// <summary>
	/// OFFER begins a run of offer and order window texts through ORDERARTICLESPLITWINDOW.
	/// OFFEREDARTICLELISTWINDOW and OFFEREDEVALUATIONWINDOW begin with OFFERED, not OFFER, and
	/// OFFERDETAILWINDOW does not.
	/// </summary>
	internal static readonly XSharp.__Symbol _offer = new XSharp.__Symbol("OFFER");
	internal static readonly XSharp.__Symbol _filterinsubgroup = new XSharp.__Symbol("FILTERINSUBGROUP");
	internal static readonly XSharp.__Symbol _tendersubgroupmenu = new XSharp.__Symbol("TENDERSUBGROUPMENU");
	internal static readonly XSharp.__Symbol _agreementno = new XSharp.__Symbol("AGREEMENTNO");
	internal static readonly XSharp.__Symbol _noprice = new XSharp.__Symbol("NOPRICE");
	internal static readonly XSharp.__Symbol _roomarticleoccurrence = new XSharp.__Symbol("ROOMARTICLEOCCURRENCE");
	internal static readonly XSharp.__Symbol _evaluation = new XSharp.__Symbol("EVALUATION");
	internal static readonly XSharp.__Symbol _offerdetailwindow = new XSharp.__Symbol("OFFERDETAILWINDOW");
	internal static readonly XSharp.__Symbol _offeredarticlelistwindow = new XSharp.__Symbol("OFFEREDARTICLELISTWINDOW");
	internal static readonly XSharp.__Symbol _offeredevaluationwindow = new XSharp.__Symbol("OFFEREDEVALUATIONWINDOW");
	internal static readonly XSharp.__Symbol _orderdetailwindow = new XSharp.__Symbol("ORDERDETAILWINDOW");
	internal static readonly XSharp.__Symbol _additionorderarticlesplitwindow = new XSharp.__Symbol("ADDITIONORDERARTICLESPLITWINDOW");
	internal static readonly XSharp.__Symbol _orderindividualsplitwindow = new XSharp.__Symbol("ORDERINDIVIDUALSPLITWINDOW");
	internal static readonly XSharp.__Symbol _openofferedarticle = new XSharp.__Symbol("OPENOFFEREDARTICLE");
	internal static readonly XSharp.__Symbol _orderarticlesplitwindow = new XSharp.__Symbol("ORDERARTICLESPLITWINDOW");
	internal static readonly XSharp.__Symbol _listwindowcommon = new XSharp.__Symbol("LISTWINDOWCOMMON");
	/// <summary>
	/// TENDERGROUP is the base for TENDERGROUPAOWIN, TENDERGROUPWITHINCLUDE and
	/// TENDERGROUPOCCURRENCEACCUMULATED. TENDER on the next line is shorter still, and all are
	/// separate symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _tendergroup = new XSharp.__Symbol("TENDERGROUP");
	internal static readonly XSharp.__Symbol _tender = new XSharp.__Symbol("TENDER");
	internal static readonly XSharp.__Symbol _drophighlight = new XSharp.__Symbol("DROPHIGHLIGHT");
	internal static readonly XSharp.__Symbol _tendergroupaowin = new XSharp.__Symbol("TENDERGROUPAOWIN");
	/// <summary>
	/// Each amount in this block comes as three texts: a base, an OPTION variant and a SUM variant.
	/// Where the extra words go is not uniform. Here OPTION sits inside the text and SUM is a
	/// prefix: AGREEMENTVALUEBUDGET, AGREEMENTVALUEOPTIONBUDGET, SUMAGREEMENTVALUEBUDGET. Copy the
	/// full text from its entry rather than building it from parts.
	/// </summary>
	internal static readonly XSharp.__Symbol _agreementvaluebudget = new XSharp.__Symbol("AGREEMENTVALUEBUDGET");
	internal static readonly XSharp.__Symbol _agreementvalueoptionbudget = new XSharp.__Symbol("AGREEMENTVALUEOPTIONBUDGET");
	internal static readonly XSharp.__Symbol _sumagreementvaluebudget = new XSharp.__Symbol("SUMAGREEMENTVALUEBUDGET");
	/// <summary>
	/// In this triple OPTION and SUM are both suffixes: PERCENTBOUGHT, PERCENTBOUGHTOPTION,
	/// PERCENTBOUGHTSUM. That is a different pattern from the SUM prefix used just above.
	/// </summary>
	internal static readonly XSharp.__Symbol _percentbought = new XSharp.__Symbol("PERCENTBOUGHT");
	internal static readonly XSharp.__Symbol _percentboughtoption = new XSharp.__Symbol("PERCENTBOUGHTOPTION");
	internal static readonly XSharp.__Symbol _percentboughtsum = new XSharp.__Symbol("PERCENTBOUGHTSUM");
	/// <summary>
	/// This triple follows the same pattern as the BUDGET one above it: AGREEMENTVALUE, then
	/// AGREEMENTVALUEOPTION with OPTION appended, then SUMAGREEMENTVALUE with SUM in front.
	/// </summary>
	internal static readonly XSharp.__Symbol _agreementvalue = new XSharp.__Symbol("AGREEMENTVALUE");
	internal static readonly XSharp.__Symbol _agreementvalueoption = new XSharp.__Symbol("AGREEMENTVALUEOPTION");
	internal static readonly XSharp.__Symbol _sumagreementvalue = new XSharp.__Symbol("SUMAGREEMENTVALUE");
	/// <summary>
	/// The BALANCE triple places OPTION between VALUE and BALANCE and SUM in front:
	/// AGREEMENTVALUEBALANCE, AGREEMENTVALUEOPTIONBALANCE, SUMAGREEMENTVALUEBALANCE.
	/// </summary>
	internal static readonly XSharp.__Symbol _agreementvaluebalance = new XSharp.__Symbol("AGREEMENTVALUEBALANCE");
	internal static readonly XSharp.__Symbol _agreementvalueoptionbalance = new XSharp.__Symbol("AGREEMENTVALUEOPTIONBALANCE");
	internal static readonly XSharp.__Symbol _sumagreementvaluebalance = new XSharp.__Symbol("SUMAGREEMENTVALUEBALANCE");
	/// <summary>
	/// The third entry of this triple ends in VALUES, not in a SUM word: SUMAGREEMENTCOSTVALUE,
	/// SUMAGREEMENTCOSTVALUEOPTION, SUMAGREEMENTCOSTVALUES. The plural is a separate symbol from
	/// the singular.
	/// </summary>
	internal static readonly XSharp.__Symbol _sumagreementcostvalue = new XSharp.__Symbol("SUMAGREEMENTCOSTVALUE");
	internal static readonly XSharp.__Symbol _sumagreementcostvalueoption = new XSharp.__Symbol("SUMAGREEMENTCOSTVALUEOPTION");
	internal static readonly XSharp.__Symbol _sumagreementcostvalues = new XSharp.__Symbol("SUMAGREEMENTCOSTVALUES");
	/// <summary>
	/// ORDERVALUEBUDGET and ORDERVALUEBALANCE on the next line have no OPTION or SUM variant in
	/// this class. BUDGETPRICE, two lines down, has an OPTION variant but no SUM variant.
	/// </summary>
	internal static readonly XSharp.__Symbol _ordervaluebudget = new XSharp.__Symbol("ORDERVALUEBUDGET");
	internal static readonly XSharp.__Symbol _ordervaluebalance = new XSharp.__Symbol("ORDERVALUEBALANCE");
	internal static readonly XSharp.__Symbol _budgetprice = new XSharp.__Symbol("BUDGETPRICE");
	internal static readonly XSharp.__Symbol _budgetpriceoption = new XSharp.__Symbol("BUDGETPRICEOPTION");
	/// <summary>
	/// From here through the AGREEMENTVALUEREST entries, every triple adds OPTION and SUM as
	/// suffixes. For example, TENDERAGREEMENTBUDGETBALANCE becomes
	/// TENDERAGREEMENTBUDGETBALANCEOPTION and TENDERAGREEMENTBUDGETBALANCESUM.
	/// </summary>
	internal static readonly XSharp.__Symbol _tenderagreementbudgetbalance = new XSharp.__Symbol("TENDERAGREEMENTBUDGETBALANCE");
	internal static readonly XSharp.__Symbol _tenderagreementbudgetbalanceoption = new XSharp.__Symbol("TENDERAGREEMENTBUDGETBALANCEOPTION");
	internal static readonly XSharp.__Symbol _tenderagreementbudgetbalancesum = new XSharp.__Symbol("TENDERAGREEMENTBUDGETBALANCESUM");
	/// <summary>
	/// AGREEMENTCOSTAGREEMENTBUDGETBALANCE holds AGREEMENT twice. Its two suffixed forms follow on
	/// the next lines.
	/// </summary>
	internal static readonly XSharp.__Symbol _agreementcostagreementbudgetbalance = new XSharp.__Symbol("AGREEMENTCOSTAGREEMENTBUDGETBALANCE");
	internal static readonly XSharp.__Symbol _agreementcostagreementbudgetbalanceoption = new XSharp.__Symbol("AGREEMENTCOSTAGREEMENTBUDGETBALANCEOPTION");
	internal static readonly XSharp.__Symbol _agreementcostagreementbudgetbalancesum = new XSharp.__Symbol("AGREEMENTCOSTAGREEMENTBUDGETBALANCESUM");
	internal static readonly XSharp.__Symbol _agreementvaluerestagreementbudgetbalance = new XSharp.__Symbol("AGREEMENTVALUERESTAGREEMENTBUDGETBALANCE");
	internal static readonly XSharp.__Symbol _agreementvaluerestagreementbudgetbalanceoption = new XSharp.__Symbol("AGREEMENTVALUERESTAGREEMENTBUDGETBALANCEOPTION");
	internal static readonly XSharp.__Symbol _agreementvaluerestagreementbudgetbalancesum = new XSharp.__Symbol("AGREEMENTVALUERESTAGREEMENTBUDGETBALANCESUM");
	/// <summary>
	/// SEARCHROOMADVANCED puts ADVANCED after ROOM, with no SEARCHADVANCED text elsewhere.
	/// </summary>
	internal static readonly XSharp.__Symbol _searchroomadvanced = new XSharp.__Symbol("SEARCHROOMADVANCED");
	internal static readonly XSharp.__Symbol _swapbuyoptionvalues = new XSharp.__Symbol("SWAPBUYOPTIONVALUES");
	internal static readonly XSharp.__Symbol _tenderarticle = new XSharp.__Symbol("TENDERARTICLE");
	/// <summary>
	/// "SUPPLIER_ID" here and "SUPPLIERID" (field _supplierid) differ only by the underscore inside
	/// the text. They are two symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _supplier_id = new XSharp.__Symbol("SUPPLIER_ID");
	/// <summary>
	/// "RSENDT", "SENDT" and "EDITSENDT" are three distinct texts that share a common tail.
	/// </summary>
	internal static readonly XSharp.__Symbol _rsendt = new XSharp.__Symbol("RSENDT");
	/// <summary>
	/// SENDT sits between RSENDT and EDITSENDT, and each is its own entry.
	/// </summary>
	internal static readonly XSharp.__Symbol _sendt = new XSharp.__Symbol("SENDT");
	internal static readonly XSharp.__Symbol _editsendt = new XSharp.__Symbol("EDITSENDT");
	internal static readonly XSharp.__Symbol _specialconditions = new XSharp.__Symbol("SPECIALCONDITIONS");
	internal static readonly XSharp.__Symbol _tenderdetailwindow = new XSharp.__Symbol("TENDERDETAILWINDOW");
	internal static readonly XSharp.__Symbol _tenderoccurrencesplitwindow = new XSharp.__Symbol("TENDEROCCURRENCESPLITWINDOW");
	internal static readonly XSharp.__Symbol _tenderannouncmentwindow = new XSharp.__Symbol("TENDERANNOUNCMENTWINDOW");
	internal static readonly XSharp.__Symbol _suppliertendercontactslistwindow = new XSharp.__Symbol("SUPPLIERTENDERCONTACTSLISTWINDOW");
	internal static readonly XSharp.__Symbol _tenderofferedarticlesoverviewwindow = new XSharp.__Symbol("TENDEROFFEREDARTICLESOVERVIEWWINDOW");
	internal static readonly XSharp.__Symbol _tendertotalevaluationwindow = new XSharp.__Symbol("TENDERTOTALEVALUATIONWINDOW");
	/// <summary>
	/// COSTSUMWINDOW and AGREEMENTCOSTSUMWINDOW higher up differ by the AGREEMENT prefix and are
	/// two symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _costsumwindow = new XSharp.__Symbol("COSTSUMWINDOW");
	internal static readonly XSharp.__Symbol _progresscomment = new XSharp.__Symbol("PROGRESSCOMMENT");
	internal static readonly XSharp.__Symbol _conclusion = new XSharp.__Symbol("CONCLUSION");
	internal static readonly XSharp.__Symbol _reportview = new XSharp.__Symbol("REPORTVIEW");
	/// <summary>
	/// TENDER_ID keeps the underscore, as ARTICLE_ID, ROOM_ID and SUPPLIER_ID do, so its field is
	/// _tender_id.
	/// </summary>
	internal static readonly XSharp.__Symbol _tender_id = new XSharp.__Symbol("TENDER_ID");
	/// <summary>
	/// ADD and REMOVE on the next line are bare words. COPYSTANDARD, COPYTO and COPY, on the lines
	/// after, show the same form, where each longer text has its own entry.
	/// </summary>
	internal static readonly XSharp.__Symbol _add = new XSharp.__Symbol("ADD");
	internal static readonly XSharp.__Symbol _remove = new XSharp.__Symbol("REMOVE");
	internal static readonly XSharp.__Symbol _copystandard = new XSharp.__Symbol("COPYSTANDARD");
	internal static readonly XSharp.__Symbol _copyto = new XSharp.__Symbol("COPYTO");
	internal static readonly XSharp.__Symbol _copy = new XSharp.__Symbol("COPY");
	internal static readonly XSharp.__Symbol _enddialog = new XSharp.__Symbol("ENDDIALOG");
	internal static readonly XSharp.__Symbol _tenderdescription = new XSharp.__Symbol("TENDERDESCRIPTION");
	/// <summary>
	/// LIFETIME and LIFETIMECOMMENT on the next line pair as base and comment, like
	/// SUPPLIERAPPROVED and its COMMENT form.
	/// </summary>
	internal static readonly XSharp.__Symbol _lifetime = new XSharp.__Symbol("LIFETIME");
	internal static readonly XSharp.__Symbol _lifetimecomment = new XSharp.__Symbol("LIFETIMECOMMENT");
	/// <summary>
	/// CHANGEEVALUATIONMATRIX and GETEVALUATIONMATRIXVALUE further down both contain
	/// EVALUATIONMATRIX. EVALUATION, EVALUATIONNOTE and SAVEEVALUATION are separate entries.
	/// </summary>
	internal static readonly XSharp.__Symbol _changeevaluationmatrix = new XSharp.__Symbol("CHANGEEVALUATIONMATRIX");
	internal static readonly XSharp.__Symbol _evaluationnote = new XSharp.__Symbol("EVALUATIONNOTE");
	internal static readonly XSharp.__Symbol _saveevaluation = new XSharp.__Symbol("SAVEEVALUATION");
	/// <summary>
	/// EXPORT2WORD pairs with EXPORT2EXCEL higher up. The digit stays in the field name in both.
	/// </summary>
	internal static readonly XSharp.__Symbol _export2word = new XSharp.__Symbol("EXPORT2WORD");
	internal static readonly XSharp.__Symbol _tenderarticledetailwindow = new XSharp.__Symbol("TENDERARTICLEDETAILWINDOW");
	internal static readonly XSharp.__Symbol _tenderarticleoccurrencewindow = new XSharp.__Symbol("TENDERARTICLEOCCURRENCEWINDOW");
	internal static readonly XSharp.__Symbol _tenderarticleofferedarticlesevaluationwindow = new XSharp.__Symbol("TENDERARTICLEOFFEREDARTICLESEVALUATIONWINDOW");
	internal static readonly XSharp.__Symbol _tenderarticleevaluationwindow = new XSharp.__Symbol("TENDERARTICLEEVALUATIONWINDOW");
	internal static readonly XSharp.__Symbol _getevaluationmatrixvalue = new XSharp.__Symbol("GETEVALUATIONMATRIXVALUE");
	internal static readonly XSharp.__Symbol _tendergroupwithinclude = new XSharp.__Symbol("TENDERGROUPWITHINCLUDE");
	internal static readonly XSharp.__Symbol _getarticleattribute = new XSharp.__Symbol("GETARTICLEATTRIBUTE");
	internal static readonly XSharp.__Symbol _budgetgroup = new XSharp.__Symbol("BUDGETGROUP");
	internal static readonly XSharp.__Symbol _responsibility = new XSharp.__Symbol("RESPONSIBILITY");
	internal static readonly XSharp.__Symbol _startdrag = new XSharp.__Symbol("STARTDRAG");
	internal static readonly XSharp.__Symbol _tenderdemands = new XSharp.__Symbol("TENDERDEMANDS");
	internal static readonly XSharp.__Symbol _tendergroupoccurrenceaccumulated = new XSharp.__Symbol("TENDERGROUPOCCURRENCEACCUMULATED");
	internal static readonly XSharp.__Symbol _contact = new XSharp.__Symbol("CONTACT");
	internal static readonly XSharp.__Symbol _detail = new XSharp.__Symbol("DETAIL");
	internal static readonly XSharp.__Symbol _occurrences = new XSharp.__Symbol("OCCURRENCES");
	/// <summary>
	/// STATISICS is used exactly as written, and its field follows it letter for letter.
	/// </summary>
	internal static readonly XSharp.__Symbol _statisics = new XSharp.__Symbol("STATISICS");
	internal static readonly XSharp.__Symbol _suppliers = new XSharp.__Symbol("SUPPLIERS");
	/// <summary>
	/// These three mirror VALUE, VALUEOPTION and SUMVALUE with INCVAT appended. The INCVAT texts
	/// are separate symbols from the plain ones.
	/// </summary>
	internal static readonly XSharp.__Symbol _valueincvat = new XSharp.__Symbol("VALUEINCVAT");
	internal static readonly XSharp.__Symbol _valueoptionincvat = new XSharp.__Symbol("VALUEOPTIONINCVAT");
	internal static readonly XSharp.__Symbol _sumvalueincvat = new XSharp.__Symbol("SUMVALUEINCVAT");
	/// <summary>
	/// LABEL is the bare word, separate from PRINTLABEL.
	/// </summary>
	internal static readonly XSharp.__Symbol _label = new XSharp.__Symbol("LABEL");
	internal static readonly XSharp.__Symbol _toppurchasedetailwindow = new XSharp.__Symbol("TOPPURCHASEDETAILWINDOW");
	internal static readonly XSharp.__Symbol _tenderpurchasecostlistwindow = new XSharp.__Symbol("TENDERPURCHASECOSTLISTWINDOW");
	internal static readonly XSharp.__Symbol _agreementpurchasecostlistwindow = new XSharp.__Symbol("AGREEMENTPURCHASECOSTLISTWINDOW");
	internal static readonly XSharp.__Symbol _orderpurchasecostlistwindow = new XSharp.__Symbol("ORDERPURCHASECOSTLISTWINDOW");
	/// <summary>
	/// TDBSYSTEM is the base of many TDBSYSTEM texts, such as TDBSYSTEMCONNECTION, TDBSYSTEMTOPITEM
	/// and TDBSYSTEMTREEWINDOW. Each has its own field.
	/// </summary>
	internal static readonly XSharp.__Symbol _tdbsystem = new XSharp.__Symbol("TDBSYSTEM");
	internal static readonly XSharp.__Symbol _nextprev = new XSharp.__Symbol("NEXTPREV");
	/// <summary>
	/// The bare "OK" and "CANCEL" are distinct from the prefixed "PB_OK" and "PB_CANCEL" entries.
	/// </summary>
	internal static readonly XSharp.__Symbol _ok = new XSharp.__Symbol("OK");
	internal static readonly XSharp.__Symbol _cancel = new XSharp.__Symbol("CANCEL");
	/// <summary>
	/// NO_ITEMS_SELECTED keeps its underscores, so the field is _no_items_selected. It does not
	/// match NO.
	/// </summary>
	internal static readonly XSharp.__Symbol _no_items_selected = new XSharp.__Symbol("NO_ITEMS_SELECTED");
	internal static readonly XSharp.__Symbol _number = new XSharp.__Symbol("NUMBER");
	internal static readonly XSharp.__Symbol _productname = new XSharp.__Symbol("PRODUCTNAME");
	internal static readonly XSharp.__Symbol _locationdescription = new XSharp.__Symbol("LOCATIONDESCRIPTION");
	internal static readonly XSharp.__Symbol _description = new XSharp.__Symbol("DESCRIPTION");
	internal static readonly XSharp.__Symbol _contractno = new XSharp.__Symbol("CONTRACTNO");
	internal static readonly XSharp.__Symbol _quantityunit = new XSharp.__Symbol("QUANTITYUNIT");
	/// <summary>
	/// TYPE is distinct from TYPENAME, ISTYPEUNIQUE, INTERVALTYPE, INTERVALTYPETEXT and
	/// INTERNALCONTROLTYPE, which contain it.
	/// </summary>
	internal static readonly XSharp.__Symbol _type = new XSharp.__Symbol("TYPE");
	internal static readonly XSharp.__Symbol _dynamicimportattribute = new XSharp.__Symbol("DYNAMICIMPORTATTRIBUTE");
	/// <summary>
	/// TDBABSTRACTCOMPONENT, TDBCOMPONENT two lines down and TDBSTANDARDCOMPONENT further on all
	/// end in COMPONENT but are three separate symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _tdbabstractcomponent = new XSharp.__Symbol("TDBABSTRACTCOMPONENT");
	internal static readonly XSharp.__Symbol _manufacturerid = new XSharp.__Symbol("MANUFACTURERID");
	internal static readonly XSharp.__Symbol _tdbcomponent = new XSharp.__Symbol("TDBCOMPONENT");
	internal static readonly XSharp.__Symbol _roomfuncnoandarchitectno = new XSharp.__Symbol("ROOMFUNCNOANDARCHITECTNO");
	internal static readonly XSharp.__Symbol _roomname = new XSharp.__Symbol("ROOMNAME");
	internal static readonly XSharp.__Symbol _standardcomponentname = new XSharp.__Symbol("STANDARDCOMPONENTNAME");
	internal static readonly XSharp.__Symbol _alternativeno = new XSharp.__Symbol("ALTERNATIVENO");
	/// <summary>
	/// "SUPPLIERID" has no inner underscore, unlike "SUPPLIER_ID" (field _supplier_id).
	/// </summary>
	internal static readonly XSharp.__Symbol _supplierid = new XSharp.__Symbol("SUPPLIERID");
	/// <summary>
	/// CLASSIFICATIONID and CLASSIFICATIONNAME on the next line pair. CLASSIFICATIONS further down
	/// is the plural and stands apart.
	/// </summary>
	internal static readonly XSharp.__Symbol _classificationid = new XSharp.__Symbol("CLASSIFICATIONID");
	internal static readonly XSharp.__Symbol _classificationname = new XSharp.__Symbol("CLASSIFICATIONNAME");
	internal static readonly XSharp.__Symbol _haschanged = new XSharp.__Symbol("HASCHANGED");
	internal static readonly XSharp.__Symbol _saved = new XSharp.__Symbol("SAVED");
	/// <summary>
	/// FAKEDRAGEVENT and STARTDRAG higher up both contain DRAG and are unrelated as symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _fakedragevent = new XSharp.__Symbol("FAKEDRAGEVENT");
	internal static readonly XSharp.__Symbol _tdbstandardcomponent = new XSharp.__Symbol("TDBSTANDARDCOMPONENT");
	internal static readonly XSharp.__Symbol _topitem = new XSharp.__Symbol("TOPITEM");
	/// <summary>
	/// TDBFILERECORD and FILERECORD further down differ by the TDB prefix and are two symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _tdbfilerecord = new XSharp.__Symbol("TDBFILERECORD");
	internal static readonly XSharp.__Symbol _namenoextenstion = new XSharp.__Symbol("NAMENOEXTENSTION");
	internal static readonly XSharp.__Symbol _typename = new XSharp.__Symbol("TYPENAME");
	internal static readonly XSharp.__Symbol _actualandcompressedsizetext = new XSharp.__Symbol("ACTUALANDCOMPRESSEDSIZETEXT");
	internal static readonly XSharp.__Symbol _uploadedlong = new XSharp.__Symbol("UPLOADEDLONG");
	internal static readonly XSharp.__Symbol _revisiontext = new XSharp.__Symbol("REVISIONTEXT");
	/// <summary>
	/// CHOOSEFILE and CHOOSEFOLDERS on the next line differ in number: FILE is singular, FOLDERS is
	/// plural.
	/// </summary>
	internal static readonly XSharp.__Symbol _choosefile = new XSharp.__Symbol("CHOOSEFILE");
	internal static readonly XSharp.__Symbol _choosefolders = new XSharp.__Symbol("CHOOSEFOLDERS");
	internal static readonly XSharp.__Symbol _removetdbitem = new XSharp.__Symbol("REMOVETDBITEM");
	internal static readonly XSharp.__Symbol _removealltdbitem = new XSharp.__Symbol("REMOVEALLTDBITEM");
	internal static readonly XSharp.__Symbol _filltdbitemsuggetsions = new XSharp.__Symbol("FILLTDBITEMSUGGETSIONS");
	internal static readonly XSharp.__Symbol _choosetdbitems = new XSharp.__Symbol("CHOOSETDBITEMS");
	internal static readonly XSharp.__Symbol _saveas = new XSharp.__Symbol("SAVEAS");
	internal static readonly XSharp.__Symbol _openfile = new XSharp.__Symbol("OPENFILE");
	/// <summary>
	/// TDBGROUPBYFOLDER, TDBFILEFOLDER and TDBFOLDER on the next lines share FOLDER.
	/// TDBFOLDERTOPITEM extends TDBFOLDER but is listed on its own.
	/// </summary>
	internal static readonly XSharp.__Symbol _tdbgroupbyfolder = new XSharp.__Symbol("TDBGROUPBYFOLDER");
	internal static readonly XSharp.__Symbol _tdbfilefolder = new XSharp.__Symbol("TDBFILEFOLDER");
	internal static readonly XSharp.__Symbol _tdbfolder = new XSharp.__Symbol("TDBFOLDER");
	internal static readonly XSharp.__Symbol _filerecord = new XSharp.__Symbol("FILERECORD");
	internal static readonly XSharp.__Symbol _tdbfoldertopitem = new XSharp.__Symbol("TDBFOLDERTOPITEM");
	internal static readonly XSharp.__Symbol _dummylevelitem = new XSharp.__Symbol("DUMMYLEVELITEM");
	internal static readonly XSharp.__Symbol _iscomponentfolder = new XSharp.__Symbol("ISCOMPONENTFOLDER");
	/// <summary>
	/// GOTO is a C# keyword when written in lower case. The leading underscore from the naming rule
	/// keeps _goto a legal field name.
	/// </summary>
	internal static readonly XSharp.__Symbol _goto = new XSharp.__Symbol("GOTO");
	/// <summary>
	/// "LISTSELECTIONCHANGEDMULTIPLE" and "LISTSELECTIONCHANGED" on the next line are two symbols.
	/// The longer one does not contain the shorter one as far as matching goes.
	/// </summary>
	internal static readonly XSharp.__Symbol _listselectionchangedmultiple = new XSharp.__Symbol("LISTSELECTIONCHANGEDMULTIPLE");
	internal static readonly XSharp.__Symbol _listselectionchanged = new XSharp.__Symbol("LISTSELECTIONCHANGED");
	internal static readonly XSharp.__Symbol _getdyndata = new XSharp.__Symbol("GETDYNDATA");
	internal static readonly XSharp.__Symbol _spesificationdatachanged = new XSharp.__Symbol("SPESIFICATIONDATACHANGED");
	internal static readonly XSharp.__Symbol _standardcomponentchanged = new XSharp.__Symbol("STANDARDCOMPONENTCHANGED");
	/// <summary>
	/// MENUITEMID joins ID to the word before it, like OCCURRENCEID, and is separate from ID.
	/// </summary>
	internal static readonly XSharp.__Symbol _menuitemid = new XSharp.__Symbol("MENUITEMID");
	internal static readonly XSharp.__Symbol _newstandardcomponentadded = new XSharp.__Symbol("NEWSTANDARDCOMPONENTADDED");
	internal static readonly XSharp.__Symbol _listviewisempty = new XSharp.__Symbol("LISTVIEWISEMPTY");
	internal static readonly XSharp.__Symbol _cost = new XSharp.__Symbol("COST");
	internal static readonly XSharp.__Symbol _intervaltype = new XSharp.__Symbol("INTERVALTYPE");
	/// <summary>
	/// "MAINTENANCEINTERVALASTEXT" and "MAINTENANCEINTERVALTEXT" (field _maintenanceintervaltext)
	/// are both present and differ only by "AS". Use the exact one required.
	/// </summary>
	internal static readonly XSharp.__Symbol _maintenanceintervalastext = new XSharp.__Symbol("MAINTENANCEINTERVALASTEXT");
	/// <summary>
	/// MAINTENANCEINTERVALACTION and MAINTENANCEINTERVALHOURS on the next line share the
	/// MAINTENANCEINTERVAL start with the TEXT variants. MAINTENANCEINTERVALHOURSTEXT extends HOURS
	/// with TEXT and is a separate symbol.
	/// </summary>
	internal static readonly XSharp.__Symbol _maintenanceintervalaction = new XSharp.__Symbol("MAINTENANCEINTERVALACTION");
	internal static readonly XSharp.__Symbol _maintenanceintervalhours = new XSharp.__Symbol("MAINTENANCEINTERVALHOURS");
	internal static readonly XSharp.__Symbol _fieldspec = new XSharp.__Symbol("FIELDSPEC");
	/// <summary>
	/// The duration is split over "DURATIONHOURS" and "DURATIONMINUTES". "DURATIONTEXT" further
	/// down is a third, separate symbol.
	/// </summary>
	internal static readonly XSharp.__Symbol _durationhours = new XSharp.__Symbol("DURATIONHOURS");
	internal static readonly XSharp.__Symbol _durationminutes = new XSharp.__Symbol("DURATIONMINUTES");
	internal static readonly XSharp.__Symbol _responsiblestaff = new XSharp.__Symbol("RESPONSIBLESTAFF");
	internal static readonly XSharp.__Symbol _internalcontroltype = new XSharp.__Symbol("INTERNALCONTROLTYPE");
	internal static readonly XSharp.__Symbol _maintenancedescription = new XSharp.__Symbol("MAINTENANCEDESCRIPTION");
	/// <summary>
	/// TDBMAINTENANCE and TDBMAINTENANCECONNECTION on the next line differ by CONNECTION.
	/// MAINTENANCE and MAINTENANCES further down are singular and plural, and each has its own
	/// entry.
	/// </summary>
	internal static readonly XSharp.__Symbol _tdbmaintenance = new XSharp.__Symbol("TDBMAINTENANCE");
	internal static readonly XSharp.__Symbol _tdbmaintenanceconnection = new XSharp.__Symbol("TDBMAINTENANCECONNECTION");
	internal static readonly XSharp.__Symbol _maintenance = new XSharp.__Symbol("MAINTENANCE");
	internal static readonly XSharp.__Symbol _openmenucommand = new XSharp.__Symbol("OPENMENUCOMMAND");
	internal static readonly XSharp.__Symbol _usedfor = new XSharp.__Symbol("USEDFOR");
	internal static readonly XSharp.__Symbol _durationtext = new XSharp.__Symbol("DURATIONTEXT");
	internal static readonly XSharp.__Symbol _intervaltypetext = new XSharp.__Symbol("INTERVALTYPETEXT");
	/// <summary>
	/// This is "MAINTENANCEINTERVALTEXT", distinct from "MAINTENANCEINTERVALASTEXT" above and from
	/// "MAINTENANCEINTERVALHOURSTEXT" on the next line.
	/// </summary>
	internal static readonly XSharp.__Symbol _maintenanceintervaltext = new XSharp.__Symbol("MAINTENANCEINTERVALTEXT");
	internal static readonly XSharp.__Symbol _maintenanceintervalhourstext = new XSharp.__Symbol("MAINTENANCEINTERVALHOURSTEXT");
	/// <summary>
	/// TDBSYSTEMCONNECTION, TDBCONNECTION, TDBCOMPONENTSYSTEMCONNECTION and TDBCOMPONENTCONNECTION
	/// all end in CONNECTION. TDBCOMPONENTSYSTEMCONNECTION names both words and does not match
	/// either single form.
	/// </summary>
	internal static readonly XSharp.__Symbol _tdbsystemconnection = new XSharp.__Symbol("TDBSYSTEMCONNECTION");
	internal static readonly XSharp.__Symbol _tdbconnection = new XSharp.__Symbol("TDBCONNECTION");
	internal static readonly XSharp.__Symbol _tdbcomponentsystemconnection = new XSharp.__Symbol("TDBCOMPONENTSYSTEMCONNECTION");
	internal static readonly XSharp.__Symbol _tdbcomponentconnection = new XSharp.__Symbol("TDBCOMPONENTCONNECTION");
	/// <summary>
	/// RELATING and RELATED on the next line are two forms of one word and two symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _relating = new XSharp.__Symbol("RELATING");
	internal static readonly XSharp.__Symbol _related = new XSharp.__Symbol("RELATED");
	internal static readonly XSharp.__Symbol _runno = new XSharp.__Symbol("RUNNO");
	internal static readonly XSharp.__Symbol _istypeunique = new XSharp.__Symbol("ISTYPEUNIQUE");
	/// <summary>
	/// SPEC is a short text of its own and does not match FIELDSPEC or DIFFERENTSPECCOMMENT.
	/// </summary>
	internal static readonly XSharp.__Symbol _spec = new XSharp.__Symbol("SPEC");
	/// <summary>
	/// CONNECTIONS, MAINTENANCES and FILES are plurals. FILES has no bare FILE entry, though
	/// CHOOSEFILE and OPENFILE exist.
	/// </summary>
	internal static readonly XSharp.__Symbol _connections = new XSharp.__Symbol("CONNECTIONS");
	internal static readonly XSharp.__Symbol _maintenances = new XSharp.__Symbol("MAINTENANCES");
	internal static readonly XSharp.__Symbol _files = new XSharp.__Symbol("FILES");
	internal static readonly XSharp.__Symbol _reloadstandardcomponentdata = new XSharp.__Symbol("RELOADSTANDARDCOMPONENTDATA");
	internal static readonly XSharp.__Symbol _location = new XSharp.__Symbol("LOCATION");
	internal static readonly XSharp.__Symbol _guielementlogical = new XSharp.__Symbol("GUIELEMENTLOGICAL");
	internal static readonly XSharp.__Symbol _classifications = new XSharp.__Symbol("CLASSIFICATIONS");
	internal static readonly XSharp.__Symbol _showfulllog = new XSharp.__Symbol("SHOWFULLLOG");
	internal static readonly XSharp.__Symbol _saveall = new XSharp.__Symbol("SAVEALL");
	/// <summary>
	/// TDBSYSTEMRELATIONLISTWINDOW and TDBCOMPONENTRELATIONLISTWINDOW on the next line differ only
	/// in their middle word.
	/// </summary>
	internal static readonly XSharp.__Symbol _tdbsystemrelationlistwindow = new XSharp.__Symbol("TDBSYSTEMRELATIONLISTWINDOW");
	internal static readonly XSharp.__Symbol _tdbcomponentrelationlistwindow = new XSharp.__Symbol("TDBCOMPONENTRELATIONLISTWINDOW");
	internal static readonly XSharp.__Symbol _setreadonly = new XSharp.__Symbol("SETREADONLY");
	/// <summary>
	/// "SETFILTER" is separate from "SETVIEWFILTER" and "SETFILTERONCURRENTLEVELITEM" higher up.
	/// Each is matched on its full text.
	/// </summary>
	internal static readonly XSharp.__Symbol _setfilter = new XSharp.__Symbol("SETFILTER");
	internal static readonly XSharp.__Symbol _tdbcomponentclassificationfolder = new XSharp.__Symbol("TDBCOMPONENTCLASSIFICATIONFOLDER");
	/// <summary>
	/// ROOT, SYSTEMTREE, STANDARDCOMPONENTS and FOLDERS are single entries. STANDARDCOMPONENTS is
	/// the plural and differs from STANDARDCOMPONENTNAME.
	/// </summary>
	internal static readonly XSharp.__Symbol _root = new XSharp.__Symbol("ROOT");
	internal static readonly XSharp.__Symbol _systemtree = new XSharp.__Symbol("SYSTEMTREE");
	internal static readonly XSharp.__Symbol _standardcomponents = new XSharp.__Symbol("STANDARDCOMPONENTS");
	internal static readonly XSharp.__Symbol _folders = new XSharp.__Symbol("FOLDERS");
	/// <summary>
	/// "LEVELITEMCHANGED" differs from "LEVELSELECTIONCHANGED" higher up and from "LEVELITEM"
	/// itself.
	/// </summary>
	internal static readonly XSharp.__Symbol _levelitemchanged = new XSharp.__Symbol("LEVELITEMCHANGED");
	internal static readonly XSharp.__Symbol _tdbsystemclassification = new XSharp.__Symbol("TDBSYSTEMCLASSIFICATION");
	internal static readonly XSharp.__Symbol _searchlevelitem = new XSharp.__Symbol("SEARCHLEVELITEM");
	internal static readonly XSharp.__Symbol _tdbsystemtopitem = new XSharp.__Symbol("TDBSYSTEMTOPITEM");
	internal static readonly XSharp.__Symbol _navigationtabchanged = new XSharp.__Symbol("NAVIGATIONTABCHANGED");
	/// <summary>
	/// FOLDERTREE puts TREE last, like SYSTEMTREE. TREEFILTERCHANGED on the next line puts TREE
	/// first.
	/// </summary>
	internal static readonly XSharp.__Symbol _foldertree = new XSharp.__Symbol("FOLDERTREE");
	internal static readonly XSharp.__Symbol _treefilterchanged = new XSharp.__Symbol("TREEFILTERCHANGED");
	internal static readonly XSharp.__Symbol _choosedefaultcontractno = new XSharp.__Symbol("CHOOSEDEFAULTCONTRACTNO");
	internal static readonly XSharp.__Symbol _userviewsfilter = new XSharp.__Symbol("USERVIEWSFILTER");
	internal static readonly XSharp.__Symbol _tdblistwindow = new XSharp.__Symbol("TDBLISTWINDOW");
	/// <summary>
	/// GETSYSTEMSFROMOTHERPROJECT and MOVESYSTEMSTOOTHERPROJECT on the next line mirror each other
	/// with FROM and TO.
	/// </summary>
	internal static readonly XSharp.__Symbol _getsystemsfromotherproject = new XSharp.__Symbol("GETSYSTEMSFROMOTHERPROJECT");
	internal static readonly XSharp.__Symbol _movesystemstootherproject = new XSharp.__Symbol("MOVESYSTEMSTOOTHERPROJECT");
	/// <summary>
	/// The TABWINDOW texts for system, component, standard component and multiple elements each
	/// carry their own TDB prefix and are separate symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol _tdbsystemtabwindow = new XSharp.__Symbol("TDBSYSTEMTABWINDOW");
	internal static readonly XSharp.__Symbol _tdbcomponenttabwindow = new XSharp.__Symbol("TDBCOMPONENTTABWINDOW");
	internal static readonly XSharp.__Symbol _tdbstandardcomponenttabwindow = new XSharp.__Symbol("TDBSTANDARDCOMPONENTTABWINDOW");
	internal static readonly XSharp.__Symbol _setfocus = new XSharp.__Symbol("SETFOCUS");
	internal static readonly XSharp.__Symbol _tdbmultipleelementstabwindow = new XSharp.__Symbol("TDBMULTIPLEELEMENTSTABWINDOW");
	internal static readonly XSharp.__Symbol _savedsearch = new XSharp.__Symbol("SAVEDSEARCH");
	/// <summary>
	/// ABSTRACTTDBLISTWINDOW puts ABSTRACT before TDB, unlike TDBLISTWINDOW, and is a separate
	/// symbol.
	/// </summary>
	internal static readonly XSharp.__Symbol _abstracttdblistwindow = new XSharp.__Symbol("ABSTRACTTDBLISTWINDOW");
	internal static readonly XSharp.__Symbol _tdblevelitem = new XSharp.__Symbol("TDBLEVELITEM");
	internal static readonly XSharp.__Symbol _tdbsystemtreewindow = new XSharp.__Symbol("TDBSYSTEMTREEWINDOW");
	/// <summary>
	/// "WINDOW" is a different symbol from "WINDOWS" (field _windows). The plural is not folded
	/// into the singular.
	/// </summary>
	internal static readonly XSharp.__Symbol _window = new XSharp.__Symbol("WINDOW");
	/// <summary>
	/// HANDLE is the last entry. A new entry can follow it, using the same field form.
	/// </summary>
	internal static readonly XSharp.__Symbol _handle = new XSharp.__Symbol("HANDLE");
}
