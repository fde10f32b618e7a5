/*
 * Builds a fixed set of XSharp symbols and keeps each one in a static readonly field, so other
 * code in the assembly can pass or compare a ready-made symbol instead of constructing one from a
 * string literal at every use. The type initializer fills all the fields in the order they are
 * written, before any of them is first read, and after that none can be reassigned. Each field
 * name is an underscore followed by the lowercased text of its literal, so the symbol a field
 * holds can be read off its name: _abort holds ABORT. The fields share no other state and need no
 * call order.
 */
using XSharp;
using __Usual = XSharp.__Usual;

internal static partial class h
{
	/// <summary>
	/// Each initializer here runs exactly once, inside the type initializer of h, and the runtime
	/// lets only one thread run a type initializer, so any thread that reads a field gets a fully
	/// built symbol. If building any one symbol threw, the type initializer would fail as a whole.
	/// Every later access to any field of h would then raise TypeInitializationException, not only
	/// access to the field that failed.
	/// </summary>
	internal static readonly __Symbol _agreement = new __Symbol("AGREEMENT");
	/// <summary>
	/// Because the field is readonly, code anywhere in the assembly can read and pass this symbol
	/// but cannot point the field at another one. Changing which symbol callers get means editing
	/// the literal here, and that changes it for every caller at once.
	/// </summary>
	internal static readonly __Symbol _abort = new __Symbol("ABORT");
	internal static readonly __Symbol _openroomviewwindow = new __Symbol("OPENROOMVIEWWINDOW");
	/// <summary>
	/// EDITRFP, EDITSTDRFP and EDITRFPNEWWINDOW are three separate symbols. A symbol stands for its
	/// whole text, so EDITRFPNEWWINDOW opening with the same seven letters E-D-I-T-R-F-P as EDITRFP
	/// gives no match between the two.
	/// </summary>
	internal static readonly __Symbol _editrfp = new __Symbol("EDITRFP");
	internal static readonly __Symbol _editstdrfp = new __Symbol("EDITSTDRFP");
	internal static readonly __Symbol _editrfpnewwindow = new __Symbol("EDITRFPNEWWINDOW");
	internal static readonly __Symbol _nextdynamicwindowitem = new __Symbol("NEXTDYNAMICWINDOWITEM");
	internal static readonly __Symbol _previousdynamicwindowitem = new __Symbol("PREVIOUSDYNAMICWINDOWITEM");
	internal static readonly __Symbol _windowcascade = new __Symbol("WINDOWCASCADE");
	internal static readonly __Symbol _windowtile = new __Symbol("WINDOWTILE");
	internal static readonly __Symbol _closeall = new __Symbol("CLOSEALL");
	internal static readonly __Symbol _about = new __Symbol("ABOUT");
	internal static readonly __Symbol _openhelpdocument = new __Symbol("OPENHELPDOCUMENT");
	internal static readonly __Symbol _openreleasenotes = new __Symbol("OPENRELEASENOTES");
	internal static readonly __Symbol _opensupportvideos = new __Symbol("OPENSUPPORTVIDEOS");
	/// <summary>
	/// The trailing digit is part of the text, so ADDLEVEL, ADDLEVEL2 and ADDLEVEL4 are distinct
	/// symbols. The field names keep the digit to follow the naming rule: ADDLEVEL2 lowercases to
	/// addlevel2 and gains the leading underscore, giving _addlevel2.
	/// </summary>
	internal static readonly __Symbol _addlevel = new __Symbol("ADDLEVEL");
	internal static readonly __Symbol _addlevel2 = new __Symbol("ADDLEVEL2");
	internal static readonly __Symbol _synchronizewithifc = new __Symbol("SYNCHRONIZEWITHIFC");
	internal static readonly __Symbol _addsystemclassification = new __Symbol("ADDSYSTEMCLASSIFICATION");
	internal static readonly __Symbol _addcomponent = new __Symbol("ADDCOMPONENT");
	internal static readonly __Symbol _addstandardcomponent = new __Symbol("ADDSTANDARDCOMPONENT");
	internal static readonly __Symbol _addsystem = new __Symbol("ADDSYSTEM");
	internal static readonly __Symbol _addlevel4 = new __Symbol("ADDLEVEL4");
	internal static readonly __Symbol _renamelevel = new __Symbol("RENAMELEVEL");
	internal static readonly __Symbol _deletelevel = new __Symbol("DELETELEVEL");
	internal static readonly __Symbol _movelevel = new __Symbol("MOVELEVEL");
	internal static readonly __Symbol _copylevel = new __Symbol("COPYLEVEL");
	/// <summary>
	/// The naming rule is kept by hand, and nothing ties a field name to its literal. Editing one
	/// without the other still compiles but leaves a field whose name no longer tells its symbol.
	/// Take care with runs of repeated letters: DELETEALLLEVELS has three L's where ALL meets
	/// LEVELS, and _deletealllevels must carry the same three.
	/// </summary>
	internal static readonly __Symbol _deletealllevels = new __Symbol("DELETEALLLEVELS");
	internal static readonly __Symbol _opentdbmaintenancewindow = new __Symbol("OPENTDBMAINTENANCEWINDOW");
	internal static readonly __Symbol _endwindow = new __Symbol("ENDWINDOW");
	/// <summary>
	/// Short, general texts such as SAVE are built the same way as the long ones. A symbol built
	/// anywhere else from the same letters compares equal to the one held here, so this field
	/// matches such a symbol by its text alone, whichever place created it.
	/// </summary>
	internal static readonly __Symbol _save = new __Symbol("SAVE");
	internal static readonly __Symbol _openmainprojectadmwindow = new __Symbol("OPENMAINPROJECTADMWINDOW");
	internal static readonly __Symbol _opennewtidadatasource = new __Symbol("OPENNEWTIDADATASOURCE");
	internal static readonly __Symbol _openifcconfigurationwindow = new __Symbol("OPENIFCCONFIGURATIONWINDOW");
	internal static readonly __Symbol _openprojectadmwindow = new __Symbol("OPENPROJECTADMWINDOW");
	/// <summary>
	/// These texts share one pattern, a verb, then a qualifier, then the noun RFP, and the same
	/// pattern recurs below with EQUIPMENT and with ROOMSURFACETREATMENT. Nothing here assembles a
	/// text from parts at run time, so a further variant needs its own field with its full literal
	/// written out.
	/// </summary>
	internal static readonly __Symbol _createuniquerfp = new __Symbol("CREATEUNIQUERFP");
	internal static readonly __Symbol _createstandardrfp = new __Symbol("CREATESTANDARDRFP");
	internal static readonly __Symbol _createderivedrfp = new __Symbol("CREATEDERIVEDRFP");
	internal static readonly __Symbol _createcopiedrfp = new __Symbol("CREATECOPIEDRFP");
	internal static readonly __Symbol _deleterfp = new __Symbol("DELETERFP");
	internal static readonly __Symbol _showroomlogwindow = new __Symbol("SHOWROOMLOGWINDOW");
	internal static readonly __Symbol _showrfplogwindow = new __Symbol("SHOWRFPLOGWINDOW");
	internal static readonly __Symbol _showroomsurfacetreatmentlogwindow = new __Symbol("SHOWROOMSURFACETREATMENTLOGWINDOW");
	internal static readonly __Symbol _showfunctionprogramlogwindow = new __Symbol("SHOWFUNCTIONPROGRAMLOGWINDOW");
	internal static readonly __Symbol _showroominarchicad = new __Symbol("SHOWROOMINARCHICAD");
	internal static readonly __Symbol _showinrevit = new __Symbol("SHOWINREVIT");
	internal static readonly __Symbol _addroom = new __Symbol("ADDROOM");
	internal static readonly __Symbol _editroom = new __Symbol("EDITROOM");
	internal static readonly __Symbol _deleteroom = new __Symbol("DELETEROOM");
	/// <summary>
	/// MARKROOM here and UNMARKROOM further down are unrelated symbols even though one text ends
	/// with the other. The place a field is declared decides only when the type initializer builds
	/// it. It has no bearing on how the symbols compare.
	/// </summary>
	internal static readonly __Symbol _markroom = new __Symbol("MARKROOM");
	internal static readonly __Symbol _openstandardroomwindow = new __Symbol("OPENSTANDARDROOMWINDOW");
	internal static readonly __Symbol _addstandardroom = new __Symbol("ADDSTANDARDROOM");
	internal static readonly __Symbol _editstandardroom = new __Symbol("EDITSTANDARDROOM");
	internal static readonly __Symbol _delete = new __Symbol("DELETE");
	internal static readonly __Symbol _removestandardroomfromgroup = new __Symbol("REMOVESTANDARDROOMFROMGROUP");
	internal static readonly __Symbol _openwelcomewindow = new __Symbol("OPENWELCOMEWINDOW");
	internal static readonly __Symbol _unmarkroom = new __Symbol("UNMARKROOM");
	internal static readonly __Symbol _switcharticleoccurrence = new __Symbol("SWITCHARTICLEOCCURRENCE");
	internal static readonly __Symbol _switchifcdataview = new __Symbol("SWITCHIFCDATAVIEW");
	internal static readonly __Symbol _switchsubarticle = new __Symbol("SWITCHSUBARTICLE");
	internal static readonly __Symbol _articlemenushowarticlelogwindow = new __Symbol("ARTICLEMENUSHOWARTICLELOGWINDOW");
	internal static readonly __Symbol _articlemenunewarticle = new __Symbol("ARTICLEMENUNEWARTICLE");
	internal static readonly __Symbol _articlemenunewchildarticle = new __Symbol("ARTICLEMENUNEWCHILDARTICLE");
	internal static readonly __Symbol _articlemenuopenarticle = new __Symbol("ARTICLEMENUOPENARTICLE");
	internal static readonly __Symbol _createuniqueequipment = new __Symbol("CREATEUNIQUEEQUIPMENT");
	internal static readonly __Symbol _createstandardequipment = new __Symbol("CREATESTANDARDEQUIPMENT");
	internal static readonly __Symbol _createderivedequipment = new __Symbol("CREATEDERIVEDEQUIPMENT");
	internal static readonly __Symbol _createcopiedequipment = new __Symbol("CREATECOPIEDEQUIPMENT");
	internal static readonly __Symbol _deleteequipment = new __Symbol("DELETEEQUIPMENT");
	internal static readonly __Symbol _openroomarticlequantitywindow = new __Symbol("OPENROOMARTICLEQUANTITYWINDOW");
	internal static readonly __Symbol _openstdroomarticlequantitywindow = new __Symbol("OPENSTDROOMARTICLEQUANTITYWINDOW");
	internal static readonly __Symbol _openequipmentlist = new __Symbol("OPENEQUIPMENTLIST");
	internal static readonly __Symbol _articlequantitymenunewquantity = new __Symbol("ARTICLEQUANTITYMENUNEWQUANTITY");
	internal static readonly __Symbol _addexistingarticle = new __Symbol("ADDEXISTINGARTICLE");
	internal static readonly __Symbol _splitoccurrences = new __Symbol("SPLITOCCURRENCES");
	internal static readonly __Symbol _articlequantitymenudeletequantity = new __Symbol("ARTICLEQUANTITYMENUDELETEQUANTITY");
	internal static readonly __Symbol _editoccurrence = new __Symbol("EDITOCCURRENCE");
	/// <summary>
	/// This text is the one above with an extra UN after MENU, yet the two symbols have nothing in
	/// common. The compiler checks only the field names, not the letters inside the literals. With
	/// texts this long, one dropped or added letter quietly yields a new symbol that matches
	/// nothing, and no error points to it.
	/// </summary>
	internal static readonly __Symbol _articlequantitymenuundeletequantity = new __Symbol("ARTICLEQUANTITYMENUUNDELETEQUANTITY");
	internal static readonly __Symbol _articlequantitymenudeleteall = new __Symbol("ARTICLEQUANTITYMENUDELETEALL");
	internal static readonly __Symbol _logmenushowquantitylogwindow = new __Symbol("LOGMENUSHOWQUANTITYLOGWINDOW");
	internal static readonly __Symbol _openrfpdynamicwindoweditor = new __Symbol("OPENRFPDYNAMICWINDOWEDITOR");
	internal static readonly __Symbol _opensystemdynamicwindoweditor = new __Symbol("OPENSYSTEMDYNAMICWINDOWEDITOR");
	/// <summary>
	/// OPENFPDYNAMICWINDOWEDITOR differs from OPENRFPDYNAMICWINDOWEDITOR only by one missing R. The
	/// OPEN...DYNAMICWINDOWEDITOR texts vary just in their middle word, so a new one should be
	/// checked letter by letter against its neighbours.
	/// </summary>
	internal static readonly __Symbol _openfpdynamicwindoweditor = new __Symbol("OPENFPDYNAMICWINDOWEDITOR");
	/// <summary>
	/// Lowercased, GOTO gives goto, which is a C# keyword and cannot stand alone as a field name.
	/// The leading underscore of the naming rule makes _goto a legal identifier. For the same
	/// reason, any future literal whose lowercase form is a keyword can still follow the rule.
	/// </summary>
	internal static readonly __Symbol _goto = new __Symbol("GOTO");
	internal static readonly __Symbol _newrelation = new __Symbol("NEWRELATION");
	internal static readonly __Symbol _opentida = new __Symbol("OPENTIDA");
	internal static readonly __Symbol _opentidadynamicwindoweditor = new __Symbol("OPENTIDADYNAMICWINDOWEDITOR");
	internal static readonly __Symbol _openrstdynamicwindoweditor = new __Symbol("OPENRSTDYNAMICWINDOWEDITOR");
	internal static readonly __Symbol _openarticleoccurrencedynamicwindoweditor = new __Symbol("OPENARTICLEOCCURRENCEDYNAMICWINDOWEDITOR");
	internal static readonly __Symbol _openarticledynamicwindoweditor = new __Symbol("OPENARTICLEDYNAMICWINDOWEDITOR");
	internal static readonly __Symbol _opentenderdynamicwindoweditor = new __Symbol("OPENTENDERDYNAMICWINDOWEDITOR");
	internal static readonly __Symbol _dynamictabeditoraddcacheobject = new __Symbol("DYNAMICTABEDITORADDCACHEOBJECT");
	internal static readonly __Symbol _dynamictabeditordeletecacheobject = new __Symbol("DYNAMICTABEDITORDELETECACHEOBJECT");
	internal static readonly __Symbol _tabeditorsavecache = new __Symbol("TABEDITORSAVECACHE");
	internal static readonly __Symbol _openreportviewwindow = new __Symbol("OPENREPORTVIEWWINDOW");
	internal static readonly __Symbol _openreportdynamicwindoweditor = new __Symbol("OPENREPORTDYNAMICWINDOWEDITOR");
	internal static readonly __Symbol _printreport = new __Symbol("PRINTREPORT");
	internal static readonly __Symbol _copyfrom = new __Symbol("COPYFROM");
	internal static readonly __Symbol _copyto = new __Symbol("COPYTO");
	internal static readonly __Symbol _copyfromroom = new __Symbol("COPYFROMROOM");
	internal static readonly __Symbol _copyrfp = new __Symbol("COPYRFP");
	/// <summary>
	/// COPY sits among six longer texts that begin with it: COPYFROM, COPYTO, COPYFROMROOM,
	/// COPYRFP, COPYRFPFROM and COPYRFPFROMUNIQUE. Holding COPY says nothing about those six, since
	/// each one must be compared as its own symbol.
	/// </summary>
	internal static readonly __Symbol _copy = new __Symbol("COPY");
	internal static readonly __Symbol _copyrfpfrom = new __Symbol("COPYRFPFROM");
	internal static readonly __Symbol _copyrfpfromunique = new __Symbol("COPYRFPFROMUNIQUE");
	internal static readonly __Symbol _changepassword = new __Symbol("CHANGEPASSWORD");
	internal static readonly __Symbol _opensubarticlequantitywindow = new __Symbol("OPENSUBARTICLEQUANTITYWINDOW");
	internal static readonly __Symbol _opencostviewwindow = new __Symbol("OPENCOSTVIEWWINDOW");
	/// <summary>
	/// A symbol matches another only when the letters agree, so literals such as this one must stay
	/// exactly as written. Altering a letter here, or in the field name alone, breaks the link to
	/// any other place that builds or compares the same text.
	/// </summary>
	internal static readonly __Symbol _openrfpspeseficationwindow = new __Symbol("OPENRFPSPESEFICATIONWINDOW");
	internal static readonly __Symbol _openarticlespeseficationwindow = new __Symbol("OPENARTICLESPESEFICATIONWINDOW");
	internal static readonly __Symbol _openuserlogwindow = new __Symbol("OPENUSERLOGWINDOW");
	internal static readonly __Symbol _opentdbuserviewtypeseditor = new __Symbol("OPENTDBUSERVIEWTYPESEDITOR");
	internal static readonly __Symbol _opentdbtypeviewtypeseditor = new __Symbol("OPENTDBTYPEVIEWTYPESEDITOR");
	internal static readonly __Symbol _add = new __Symbol("ADD");
	/// <summary>
	/// ADD and ADDMENUCOMMAND, like PROPERTIES and PROPERTIESMENUCOMMAND below, are pairs of
	/// distinct symbols. The MENUCOMMAND ending is plain text with no meaning to the symbol type.
	/// It is also not derived from the shorter field.
	/// </summary>
	internal static readonly __Symbol _addmenucommand = new __Symbol("ADDMENUCOMMAND");
	internal static readonly __Symbol _remove = new __Symbol("REMOVE");
	internal static readonly __Symbol _properties = new __Symbol("PROPERTIES");
	internal static readonly __Symbol _propertiesmenucommand = new __Symbol("PROPERTIESMENUCOMMAND");
	internal static readonly __Symbol _doopenmenucommand = new __Symbol("DOOPENMENUCOMMAND");
	internal static readonly __Symbol _setpassword = new __Symbol("SETPASSWORD");
	internal static readonly __Symbol _iconview = new __Symbol("ICONVIEW");
	internal static readonly __Symbol _reportview = new __Symbol("REPORTVIEW");
	internal static readonly __Symbol _tileview = new __Symbol("TILEVIEW");
	internal static readonly __Symbol _smalliconview = new __Symbol("SMALLICONVIEW");
	internal static readonly __Symbol _setlistviewlayout = new __Symbol("SETLISTVIEWLAYOUT");
	internal static readonly __Symbol _switchgroupview = new __Symbol("SWITCHGROUPVIEW");
	internal static readonly __Symbol _openintegretyrulewindow = new __Symbol("OPENINTEGRETYRULEWINDOW");
	internal static readonly __Symbol _openrulerunwindow = new __Symbol("OPENRULERUNWINDOW");
	internal static readonly __Symbol _openexistingequipmentwindow = new __Symbol("OPENEXISTINGEQUIPMENTWINDOW");
	/// <summary>
	/// EDITAPPPREFS has three P's in a row, where APP meets PREFS. The lowercased field name
	/// _editappprefs keeps the same three, so the name and the literal can be checked against each
	/// other letter for letter.
	/// </summary>
	internal static readonly __Symbol _editappprefs = new __Symbol("EDITAPPPREFS");
	internal static readonly __Symbol _edit = new __Symbol("EDIT");
	internal static readonly __Symbol _checkforupdates = new __Symbol("CHECKFORUPDATES");
	internal static readonly __Symbol _archicadregistration = new __Symbol("ARCHICADREGISTRATION");
	internal static readonly __Symbol _archicaduninstallation = new __Symbol("ARCHICADUNINSTALLATION");
	internal static readonly __Symbol _opendetailwindow = new __Symbol("OPENDETAILWINDOW");
	internal static readonly __Symbol _openrfptemplatewindow = new __Symbol("OPENRFPTEMPLATEWINDOW");
	internal static readonly __Symbol _changesmalllogo = new __Symbol("CHANGESMALLLOGO");
	internal static readonly __Symbol _changesmalllogo2 = new __Symbol("CHANGESMALLLOGO2");
	internal static readonly __Symbol _changebiglogo = new __Symbol("CHANGEBIGLOGO");
	internal static readonly __Symbol _openyellownote = new __Symbol("OPENYELLOWNOTE");
	internal static readonly __Symbol _editoverwrittendata = new __Symbol("EDITOVERWRITTENDATA");
	internal static readonly __Symbol _editderiveddata = new __Symbol("EDITDERIVEDDATA");
	internal static readonly __Symbol _opendependentrooms = new __Symbol("OPENDEPENDENTROOMS");
	internal static readonly __Symbol _exporttidatoexcel = new __Symbol("EXPORTTIDATOEXCEL");
	internal static readonly __Symbol _openstdroomoccurrencelistwindow = new __Symbol("OPENSTDROOMOCCURRENCELISTWINDOW");
	internal static readonly __Symbol _showlog = new __Symbol("SHOWLOG");
	/// <summary>
	/// A digit may stand inside the text as well as at its end. EXPORT2EXCEL and EXPORT2WORD keep
	/// their 2 in both the literal and the field name, and each is separate from EXPORTTIDATOEXCEL,
	/// which spells the word out.
	/// </summary>
	internal static readonly __Symbol _export2excel = new __Symbol("EXPORT2EXCEL");
	internal static readonly __Symbol _export2word = new __Symbol("EXPORT2WORD");
	internal static readonly __Symbol _openpurchasewindow = new __Symbol("OPENPURCHASEWINDOW");
	internal static readonly __Symbol _assigntendergroup = new __Symbol("ASSIGNTENDERGROUP");
	internal static readonly __Symbol _combinearticles = new __Symbol("COMBINEARTICLES");
	internal static readonly __Symbol _opensupplierwindow = new __Symbol("OPENSUPPLIERWINDOW");
	internal static readonly __Symbol _reportbug = new __Symbol("REPORTBUG");
	internal static readonly __Symbol _openbugview = new __Symbol("OPENBUGVIEW");
	internal static readonly __Symbol _addoffer = new __Symbol("ADDOFFER");
	internal static readonly __Symbol _addalternativeofferedarticle = new __Symbol("ADDALTERNATIVEOFFEREDARTICLE");
	internal static readonly __Symbol _addagreement = new __Symbol("ADDAGREEMENT");
	internal static readonly __Symbol _ifchighlite = new __Symbol("IFCHIGHLITE");
	internal static readonly __Symbol _ifcdetails = new __Symbol("IFCDETAILS");
	internal static readonly __Symbol _switchifcpropertywindow = new __Symbol("SWITCHIFCPROPERTYWINDOW");
	internal static readonly __Symbol _ifchighlightarticledetails = new __Symbol("IFCHIGHLIGHTARTICLEDETAILS");
	internal static readonly __Symbol _ifchighlightarticlespaceoccurrences = new __Symbol("IFCHIGHLIGHTARTICLESPACEOCCURRENCES");
	internal static readonly __Symbol _ifccheckrooms = new __Symbol("IFCCHECKROOMS");
	internal static readonly __Symbol _ifccheckequipment = new __Symbol("IFCCHECKEQUIPMENT");
	internal static readonly __Symbol _ifclogin = new __Symbol("IFCLOGIN");
	internal static readonly __Symbol _editroomsurfacetreatment = new __Symbol("EDITROOMSURFACETREATMENT");
	internal static readonly __Symbol _editstdroomsurfacetreatment = new __Symbol("EDITSTDROOMSURFACETREATMENT");
	internal static readonly __Symbol _createuniqueroomsurfacetreatment = new __Symbol("CREATEUNIQUEROOMSURFACETREATMENT");
	internal static readonly __Symbol _createderivedroomsurfacetreatment = new __Symbol("CREATEDERIVEDROOMSURFACETREATMENT");
	internal static readonly __Symbol _createstandardroomsurfacetreatment = new __Symbol("CREATESTANDARDROOMSURFACETREATMENT");
	internal static readonly __Symbol _createcopiedroomsurfacetreatment = new __Symbol("CREATECOPIEDROOMSURFACETREATMENT");
	internal static readonly __Symbol _deleteroomsurfacetreatment = new __Symbol("DELETEROOMSURFACETREATMENT");
	internal static readonly __Symbol _addsurfacetreatmentge = new __Symbol("ADDSURFACETREATMENTGE");
	internal static readonly __Symbol _addyesnocommentge = new __Symbol("ADDYESNOCOMMENTGE");
	internal static readonly __Symbol _addyesnocountcommentge = new __Symbol("ADDYESNOCOUNTCOMMENTGE");
	internal static readonly __Symbol _assignusergrouptoroomsinlevel = new __Symbol("ASSIGNUSERGROUPTOROOMSINLEVEL");
	internal static readonly __Symbol _assignusergrouptorooms = new __Symbol("ASSIGNUSERGROUPTOROOMS");
	internal static readonly __Symbol _toggleshowallprojects = new __Symbol("TOGGLESHOWALLPROJECTS");
	internal static readonly __Symbol _toggleseekdialog = new __Symbol("TOGGLESEEKDIALOG");
	internal static readonly __Symbol _openlogwindow = new __Symbol("OPENLOGWINDOW");
	/// <summary>
	/// OPENLOGWINDOW and OPENLOG are two symbols. A check against one never succeeds for the other,
	/// even though the shorter text starts the longer one.
	/// </summary>
	internal static readonly __Symbol _openlog = new __Symbol("OPENLOG");
	internal static readonly __Symbol _opentenderarticle = new __Symbol("OPENTENDERARTICLE");
	internal static readonly __Symbol _opentenderarticlespesification = new __Symbol("OPENTENDERARTICLESPESIFICATION");
	internal static readonly __Symbol _openplannedarticle = new __Symbol("OPENPLANNEDARTICLE");
	internal static readonly __Symbol _changeroomplacement = new __Symbol("CHANGEROOMPLACEMENT");
	internal static readonly __Symbol _addoccurrence = new __Symbol("ADDOCCURRENCE");
	internal static readonly __Symbol _ifcdisconnect = new __Symbol("IFCDISCONNECT");
	internal static readonly __Symbol _copymultiple = new __Symbol("COPYMULTIPLE");
	internal static readonly __Symbol _adddynamicfield = new __Symbol("ADDDYNAMICFIELD");
	internal static readonly __Symbol _copycomponentspesificationfrom = new __Symbol("COPYCOMPONENTSPESIFICATIONFROM");
	internal static readonly __Symbol _copycomponentspesificationto = new __Symbol("COPYCOMPONENTSPESIFICATIONTO");
	internal static readonly __Symbol _copypartofcomponentspesificationto = new __Symbol("COPYPARTOFCOMPONENTSPESIFICATIONTO");
	internal static readonly __Symbol _moveifcinstancestocomponent = new __Symbol("MOVEIFCINSTANCESTOCOMPONENT");
	internal static readonly __Symbol _copycomponenttosystem = new __Symbol("COPYCOMPONENTTOSYSTEM");
	internal static readonly __Symbol _copytoanotherlocation = new __Symbol("COPYTOANOTHERLOCATION");
	internal static readonly __Symbol _openpurchasesummaryoccurrencewindow = new __Symbol("OPENPURCHASESUMMARYOCCURRENCEWINDOW");
	internal static readonly __Symbol _showallchildsystems = new __Symbol("SHOWALLCHILDSYSTEMS");
	internal static readonly __Symbol _showallchildsystemswithcomponents = new __Symbol("SHOWALLCHILDSYSTEMSWITHCOMPONENTS");
	internal static readonly __Symbol _selectall = new __Symbol("SELECTALL");
	internal static readonly __Symbol _deselectall = new __Symbol("DESELECTALL");
	internal static readonly __Symbol _openconsignationwindow = new __Symbol("OPENCONSIGNATIONWINDOW");
	internal static readonly __Symbol _consignationequipmentsearch = new __Symbol("CONSIGNATIONEQUIPMENTSEARCH");
	internal static readonly __Symbol _paste = new __Symbol("PASTE");
	internal static readonly __Symbol _exportarticlestoexcel = new __Symbol("EXPORTARTICLESTOEXCEL");
	internal static readonly __Symbol _importofferedarticlesfromexcel = new __Symbol("IMPORTOFFEREDARTICLESFROMEXCEL");
	internal static readonly __Symbol _refreshtab = new __Symbol("REFRESHTAB");
	internal static readonly __Symbol _addtoroom = new __Symbol("ADDTOROOM");
	internal static readonly __Symbol _openroomupdatefromexcel = new __Symbol("OPENROOMUPDATEFROMEXCEL");
	internal static readonly __Symbol _openroomimportfromexcel = new __Symbol("OPENROOMIMPORTFROMEXCEL");
	internal static readonly __Symbol _openroomequipmentfromexcel = new __Symbol("OPENROOMEQUIPMENTFROMEXCEL");
	internal static readonly __Symbol _openproductexcelupdaterdialog = new __Symbol("OPENPRODUCTEXCELUPDATERDIALOG");
	internal static readonly __Symbol _openroomimportimages = new __Symbol("OPENROOMIMPORTIMAGES");
	internal static readonly __Symbol _openstandardroomequipmentfromexcel = new __Symbol("OPENSTANDARDROOMEQUIPMENTFROMEXCEL");
	internal static readonly __Symbol _openroomtemplateimportfromexcel = new __Symbol("OPENROOMTEMPLATEIMPORTFROMEXCEL");
	internal static readonly __Symbol _openroomtemplateupdatefromexcel = new __Symbol("OPENROOMTEMPLATEUPDATEFROMEXCEL");
	internal static readonly __Symbol _openarticleupdatefromexcel = new __Symbol("OPENARTICLEUPDATEFROMEXCEL");
	internal static readonly __Symbol _openarticleimportfromexcel = new __Symbol("OPENARTICLEIMPORTFROMEXCEL");
	internal static readonly __Symbol _openfinishesimportforroomfromexcel = new __Symbol("OPENFINISHESIMPORTFORROOMFROMEXCEL");
	internal static readonly __Symbol _openfinishesimportforroomtemplatefromexcel = new __Symbol("OPENFINISHESIMPORTFORROOMTEMPLATEFROMEXCEL");
	internal static readonly __Symbol _addinline = new __Symbol("ADDINLINE");
	internal static readonly __Symbol _deletelevelitem = new __Symbol("DELETELEVELITEM");
	internal static readonly __Symbol _openofferedarticlespesification = new __Symbol("OPENOFFEREDARTICLESPESIFICATION");
	internal static readonly __Symbol _createstandardcomponentdata = new __Symbol("CREATESTANDARDCOMPONENTDATA");
	internal static readonly __Symbol _dropstandardcomponentdata = new __Symbol("DROPSTANDARDCOMPONENTDATA");
	internal static readonly __Symbol _createstandardcomponentfromuniquecomponent = new __Symbol("CREATESTANDARDCOMPONENTFROMUNIQUECOMPONENT");
	internal static readonly __Symbol _gotostandardcomponent = new __Symbol("GOTOSTANDARDCOMPONENT");
	internal static readonly __Symbol _searchadvanced = new __Symbol("SEARCHADVANCED");
	internal static readonly __Symbol _openexistingarticleimportfromexcel = new __Symbol("OPENEXISTINGARTICLEIMPORTFROMEXCEL");
	internal static readonly __Symbol _copyroom = new __Symbol("COPYROOM");
	internal static readonly __Symbol _copyroomtemplate = new __Symbol("COPYROOMTEMPLATE");
	internal static readonly __Symbol _copycoveringtemplate = new __Symbol("COPYCOVERINGTEMPLATE");
	internal static readonly __Symbol _copyequipmenttemplate = new __Symbol("COPYEQUIPMENTTEMPLATE");
	internal static readonly __Symbol _copyrdstemplate = new __Symbol("COPYRDSTEMPLATE");
	internal static readonly __Symbol _showall = new __Symbol("SHOWALL");
	internal static readonly __Symbol _switchview = new __Symbol("SWITCHVIEW");
	internal static readonly __Symbol _refresh = new __Symbol("REFRESH");
	internal static readonly __Symbol _showallinproject = new __Symbol("SHOWALLINPROJECT");
	internal static readonly __Symbol _switchifcviewer = new __Symbol("SWITCHIFCVIEWER");
	internal static readonly __Symbol _addnewgrouping = new __Symbol("ADDNEWGROUPING");
	internal static readonly __Symbol _ifcsync = new __Symbol("IFCSYNC");
	internal static readonly __Symbol _ifccreatearticle = new __Symbol("IFCCREATEARTICLE");
	internal static readonly __Symbol _ifcpairtoarticle = new __Symbol("IFCPAIRTOARTICLE");
	internal static readonly __Symbol _ifcexport = new __Symbol("IFCEXPORT");
	internal static readonly __Symbol _ifcimportmenu = new __Symbol("IFCIMPORTMENU");
	internal static readonly __Symbol _switcharticle = new __Symbol("SWITCHARTICLE");
	internal static readonly __Symbol _ifccreateroomfromspace = new __Symbol("IFCCREATEROOMFROMSPACE");
	internal static readonly __Symbol _ifcassignspacetoroom = new __Symbol("IFCASSIGNSPACETOROOM");
	internal static readonly __Symbol _ifcassignspacetoroomsautomatic = new __Symbol("IFCASSIGNSPACETOROOMSAUTOMATIC");
	internal static readonly __Symbol _ifccreatespacefromrooms = new __Symbol("IFCCREATESPACEFROMROOMS");
	internal static readonly __Symbol _ifcassignroomtospace = new __Symbol("IFCASSIGNROOMTOSPACE");
	internal static readonly __Symbol _ifceditobject = new __Symbol("IFCEDITOBJECT");
	internal static readonly __Symbol _ifcdeleteobject = new __Symbol("IFCDELETEOBJECT");
	internal static readonly __Symbol _saveifcmodel = new __Symbol("SAVEIFCMODEL");
	internal static readonly __Symbol _editcolumnsettings = new __Symbol("EDITCOLUMNSETTINGS");
	internal static readonly __Symbol _openroomnameeditorwin = new __Symbol("OPENROOMNAMEEDITORWIN");
	internal static readonly __Symbol _ifcopenrulewindow = new __Symbol("IFCOPENRULEWINDOW");
	internal static readonly __Symbol _switchshowpurchasedata = new __Symbol("SWITCHSHOWPURCHASEDATA");
	internal static readonly __Symbol _openrfpviewfilterwindow = new __Symbol("OPENRFPVIEWFILTERWINDOW");
	/// <summary>
	/// These four texts form two START and STOP pairs. Each of the four is its own symbol, and
	/// holding a START symbol gives no way to reach the matching STOP one except through its own
	/// field.
	/// </summary>
	internal static readonly __Symbol _startsessionlogchangelist = new __Symbol("STARTSESSIONLOGCHANGELIST");
	internal static readonly __Symbol _stopsessionlogchangelist = new __Symbol("STOPSESSIONLOGCHANGELIST");
	internal static readonly __Symbol _startsessionlogwithnote = new __Symbol("STARTSESSIONLOGWITHNOTE");
	internal static readonly __Symbol _stopsessionlogwithnote = new __Symbol("STOPSESSIONLOGWITHNOTE");
	internal static readonly __Symbol _openifcfile = new __Symbol("OPENIFCFILE");
	internal static readonly __Symbol _newpartof = new __Symbol("NEWPARTOF");
	internal static readonly __Symbol _editinline = new __Symbol("EDITINLINE");
	internal static readonly __Symbol _downloadfiles = new __Symbol("DOWNLOADFILES");
	internal static readonly __Symbol _fixequipment = new __Symbol("FIXEQUIPMENT");
	internal static readonly __Symbol _opendrawingmodule = new __Symbol("OPENDRAWINGMODULE");
	internal static readonly __Symbol _opentidaimportwindow = new __Symbol("OPENTIDAIMPORTWINDOW");
	internal static readonly __Symbol _uploadimagefromifcviewer = new __Symbol("UPLOADIMAGEFROMIFCVIEWER");
	internal static readonly __Symbol _opentidaeditimportconfigurationwindow = new __Symbol("OPENTIDAEDITIMPORTCONFIGURATIONWINDOW");
	internal static readonly __Symbol _performgarbagecollection = new __Symbol("PERFORMGARBAGECOLLECTION");
	internal static readonly __Symbol _createreportcopy = new __Symbol("CREATEREPORTCOPY");
	internal static readonly __Symbol _editcurrentreport = new __Symbol("EDITCURRENTREPORT");
	internal static readonly __Symbol _reconnectifc = new __Symbol("RECONNECTIFC");
	internal static readonly __Symbol _createstandardall = new __Symbol("CREATESTANDARDALL");
	internal static readonly __Symbol _articlemenubecomechildofarticle = new __Symbol("ARTICLEMENUBECOMECHILDOFARTICLE");
	internal static readonly __Symbol _articlemenubecomeparentarticle = new __Symbol("ARTICLEMENUBECOMEPARENTARTICLE");
	internal static readonly __Symbol _moveoccurrences = new __Symbol("MOVEOCCURRENCES");
	internal static readonly __Symbol _choosedefaultcontractno = new __Symbol("CHOOSEDEFAULTCONTRACTNO");
	internal static readonly __Symbol _importsystemsandcomponentsfromexcel = new __Symbol("IMPORTSYSTEMSANDCOMPONENTSFROMEXCEL");
	/// <summary>
	/// From here on the literals are single nouns or noun phrases rather than verb phrases, but
	/// each is built and stored exactly as above. ARTICLE and the following ARTICLENUMBER are
	/// separate symbols like every other pair that shares a start.
	/// </summary>
	internal static readonly __Symbol _article = new __Symbol("ARTICLE");
	internal static readonly __Symbol _articlenumber = new __Symbol("ARTICLENUMBER");
	internal static readonly __Symbol _name = new __Symbol("NAME");
	/// <summary>
	/// This literal itself begins with an underscore. The naming rule adds another in front of
	/// _bimid, which yields the double underscore in __bimid.
	/// </summary>
	internal static readonly __Symbol __bimid = new __Symbol("_BIMID");
	internal static readonly __Symbol _price = new __Symbol("PRICE");
	internal static readonly __Symbol _pricedate = new __Symbol("PRICEDATE");
	internal static readonly __Symbol _pricecomment = new __Symbol("PRICECOMMENT");
	internal static readonly __Symbol _pricereference = new __Symbol("PRICEREFERENCE");
	internal static readonly __Symbol _responsibility = new __Symbol("RESPONSIBILITY");
	internal static readonly __Symbol _budgetgroup = new __Symbol("BUDGETGROUP");
	/// <summary>
	/// Each TEXT-suffixed literal is paired with one without the suffix, here TENDERLEVELTEXT with
	/// TENDERLEVEL, then BIPTEXT with BIP and TOBEDRAWNTEXT with TOBEDRAWN. The pairs are six
	/// distinct symbols, and neither member of a pair is built from the other.
	/// </summary>
	internal static readonly __Symbol _tenderleveltext = new __Symbol("TENDERLEVELTEXT");
	internal static readonly __Symbol _tenderlevel = new __Symbol("TENDERLEVEL");
	internal static readonly __Symbol _biptext = new __Symbol("BIPTEXT");
	internal static readonly __Symbol _bip = new __Symbol("BIP");
	internal static readonly __Symbol _tobedrawntext = new __Symbol("TOBEDRAWNTEXT");
	internal static readonly __Symbol _tobedrawn = new __Symbol("TOBEDRAWN");
	internal static readonly __Symbol _nkkngroupid = new __Symbol("NKKNGROUPID");
	internal static readonly __Symbol _nkkngroup = new __Symbol("NKKNGROUP");
	internal static readonly __Symbol _nkkndescription = new __Symbol("NKKNDESCRIPTION");
	internal static readonly __Symbol _note = new __Symbol("NOTE");
	/// <summary>
	/// Digits in the middle of a literal carry over unchanged. NS3420CODE becomes _ns3420code, and
	/// the four NS3420 texts differ only after the digits.
	/// </summary>
	internal static readonly __Symbol _ns3420code = new __Symbol("NS3420CODE");
	internal static readonly __Symbol _ns3420postno = new __Symbol("NS3420POSTNO");
	internal static readonly __Symbol _ns3420text = new __Symbol("NS3420TEXT");
	internal static readonly __Symbol _ns3420subtext = new __Symbol("NS3420SUBTEXT");
	internal static readonly __Symbol _nosubarticles = new __Symbol("NOSUBARTICLES");
	internal static readonly __Symbol _nosubdocs = new __Symbol("NOSUBDOCS");
	/// <summary>
	/// Underscores inside a literal pass into the field name as they are, so AO_GROSS_PRICE becomes
	/// _ao_gross_price. AO_GROSS and AO_GROSS_PRICE remain distinct symbols even though one text
	/// begins with the other.
	/// </summary>
	internal static readonly __Symbol _ao_gross = new __Symbol("AO_GROSS");
	internal static readonly __Symbol _ao_net = new __Symbol("AO_NET");
	internal static readonly __Symbol _ao_gross_price = new __Symbol("AO_GROSS_PRICE");
	internal static readonly __Symbol _ao_net_price = new __Symbol("AO_NET_PRICE");
	internal static readonly __Symbol _ao_existing_quantity = new __Symbol("AO_EXISTING_QUANTITY");
	internal static readonly __Symbol _ao_to_tender = new __Symbol("AO_TO_TENDER");
	internal static readonly __Symbol _hasoccurrencesintemplate = new __Symbol("HASOCCURRENCESINTEMPLATE");
	internal static readonly __Symbol _created = new __Symbol("CREATED");
	/// <summary>
	/// CREATED and CREATEDBY, like CHANGED and CHANGEDBY, are separate symbols. The BY ending is
	/// part of the text, not a modifier the symbol understands.
	/// </summary>
	internal static readonly __Symbol _createdby = new __Symbol("CREATEDBY");
	internal static readonly __Symbol _changed = new __Symbol("CHANGED");
	internal static readonly __Symbol _changedby = new __Symbol("CHANGEDBY");
	internal static readonly __Symbol _classificationname = new __Symbol("CLASSIFICATIONNAME");
	internal static readonly __Symbol _dbrecordlistcolumn = new __Symbol("DBRECORDLISTCOLUMN");
	internal static readonly __Symbol _dbrecordlistcolumnextra = new __Symbol("DBRECORDLISTCOLUMNEXTRA");
	internal static readonly __Symbol _abstractdynamicdbrecordcolumnbymethod = new __Symbol("ABSTRACTDYNAMICDBRECORDCOLUMNBYMETHOD");
	internal static readonly __Symbol _getdyndata = new __Symbol("GETDYNDATA");
	internal static readonly __Symbol _roomfunctionnumber = new __Symbol("ROOMFUNCTIONNUMBER");
	internal static readonly __Symbol _templatetype = new __Symbol("TEMPLATETYPE");
	internal static readonly __Symbol _arcitectnumber = new __Symbol("ARCITECTNUMBER");
	internal static readonly __Symbol _fullname = new __Symbol("FULLNAME");
	internal static readonly __Symbol _description = new __Symbol("DESCRIPTION");
	internal static readonly __Symbol _userroomnumber = new __Symbol("USERROOMNUMBER");
	internal static readonly __Symbol _drawingnumber = new __Symbol("DRAWINGNUMBER");
	internal static readonly __Symbol _drawingname = new __Symbol("DRAWINGNAME");
	internal static readonly __Symbol _programmedgrosssqm = new __Symbol("PROGRAMMEDGROSSSQM");
	internal static readonly __Symbol _programmedsqm = new __Symbol("PROGRAMMEDSQM");
	internal static readonly __Symbol _actualsqm = new __Symbol("ACTUALSQM");
	internal static readonly __Symbol _treatmentheight = new __Symbol("TREATMENTHEIGHT");
	internal static readonly __Symbol _treatmentcircumference = new __Symbol("TREATMENTCIRCUMFERENCE");
	internal static readonly __Symbol _rfptypetext = new __Symbol("RFPTYPETEXT");
	internal static readonly __Symbol _rfptypetextshort = new __Symbol("RFPTYPETEXTSHORT");
	internal static readonly __Symbol _roomsurfacetreatmenttypetext = new __Symbol("ROOMSURFACETREATMENTTYPETEXT");
	internal static readonly __Symbol _roomsurfacetreatmenttypetextshort = new __Symbol("ROOMSURFACETREATMENTTYPETEXTSHORT");
	internal static readonly __Symbol _roomcorelastchanged = new __Symbol("ROOMCORELASTCHANGED");
	internal static readonly __Symbol _rfplastchanged = new __Symbol("RFPLASTCHANGED");
	/// <summary>
	/// ID is the shortest literal here, at two letters. Length makes no difference to how a symbol
	/// is built or compared, so a two-letter text is handled the same as the longest ones.
	/// </summary>
	internal static readonly __Symbol _id = new __Symbol("ID");
	internal static readonly __Symbol _importroom = new __Symbol("IMPORTROOM");
	internal static readonly __Symbol _rfpdependentroomcount = new __Symbol("RFPDEPENDENTROOMCOUNT");
	internal static readonly __Symbol _roomsurfacetreatmentdependentroomcount = new __Symbol("ROOMSURFACETREATMENTDEPENDENTROOMCOUNT");
	internal static readonly __Symbol _importstandardroom = new __Symbol("IMPORTSTANDARDROOM");
	internal static readonly __Symbol _additionorder = new __Symbol("ADDITIONORDER");
	internal static readonly __Symbol _vulcansystem = new __Symbol("VULCANSYSTEM");
	internal static readonly __Symbol _existingarticle = new __Symbol("EXISTINGARTICLE");
	internal static readonly __Symbol _abstractroomarticleoccurrence = new __Symbol("ABSTRACTROOMARTICLEOCCURRENCE");
	internal static readonly __Symbol _roomarticleoccurrence = new __Symbol("ROOMARTICLEOCCURRENCE");
	internal static readonly __Symbol _dynamicderivedfielddata = new __Symbol("DYNAMICDERIVEDFIELDDATA");
	internal static readonly __Symbol _roomleveltopitem = new __Symbol("ROOMLEVELTOPITEM");
	/// <summary>
	/// ROOM, ROOMLEVEL and STANDARDROOM are three symbols with no link between them. A search for
	/// ROOM matches only the symbol built from exactly those four letters.
	/// </summary>
	internal static readonly __Symbol _room = new __Symbol("ROOM");
	internal static readonly __Symbol _roomlevel = new __Symbol("ROOMLEVEL");
	internal static readonly __Symbol _standardroom = new __Symbol("STANDARDROOM");
	internal static readonly __Symbol _tendergroup = new __Symbol("TENDERGROUP");
	internal static readonly __Symbol _tdbcomponent = new __Symbol("TDBCOMPONENT");
	internal static readonly __Symbol _tdbstandardcomponent = new __Symbol("TDBSTANDARDCOMPONENT");
	internal static readonly __Symbol _tdbsystem = new __Symbol("TDBSYSTEM");
	internal static readonly __Symbol _zone = new __Symbol("ZONE");
	internal static readonly __Symbol _levelitem = new __Symbol("LEVELITEM");
	internal static readonly __Symbol _offeredarticle = new __Symbol("OFFEREDARTICLE");
	internal static readonly __Symbol _offer = new __Symbol("OFFER");
	/// <summary>
	/// ORDER and ADDITIONORDER are unrelated symbols, even though the second ends with the first.
	/// The same holds for ORDERFILE, which begins with it.
	/// </summary>
	internal static readonly __Symbol _order = new __Symbol("ORDER");
	internal static readonly __Symbol _purchaseoccurrence = new __Symbol("PURCHASEOCCURRENCE");
	internal static readonly __Symbol _tenderarticle = new __Symbol("TENDERARTICLE");
	internal static readonly __Symbol _tender = new __Symbol("TENDER");
	internal static readonly __Symbol _notify = new __Symbol("NOTIFY");
	internal static readonly __Symbol _orderfile = new __Symbol("ORDERFILE");
	internal static readonly __Symbol _filerecord = new __Symbol("FILERECORD");
	internal static readonly __Symbol _tdbfilefolder = new __Symbol("TDBFILEFOLDER");
	/// <summary>
	/// LEVELITEM and DUMMYLEVELITEM differ only by their prefix and are compared as wholly
	/// different symbols.
	/// </summary>
	internal static readonly __Symbol _dummylevelitem = new __Symbol("DUMMYLEVELITEM");
	internal static readonly __Symbol _tdbgroupbyfolder = new __Symbol("TDBGROUPBYFOLDER");
	internal static readonly __Symbol _number = new __Symbol("NUMBER");
	internal static readonly __Symbol _location = new __Symbol("LOCATION");
	internal static readonly __Symbol _classificationcode = new __Symbol("CLASSIFICATIONCODE");
	internal static readonly __Symbol _istypeuniquetext = new __Symbol("ISTYPEUNIQUETEXT");
	internal static readonly __Symbol _locationdescription = new __Symbol("LOCATIONDESCRIPTION");
	internal static readonly __Symbol _productname = new __Symbol("PRODUCTNAME");
	internal static readonly __Symbol _alternativeno = new __Symbol("ALTERNATIVENO");
	internal static readonly __Symbol _manufacturername = new __Symbol("MANUFACTURERNAME");
	internal static readonly __Symbol _manufacturerorgno = new __Symbol("MANUFACTURERORGNO");
	internal static readonly __Symbol _suppliername = new __Symbol("SUPPLIERNAME");
	internal static readonly __Symbol _supplierorgno = new __Symbol("SUPPLIERORGNO");
	internal static readonly __Symbol _quantitystrval = new __Symbol("QUANTITYSTRVAL");
	internal static readonly __Symbol _quantityunit = new __Symbol("QUANTITYUNIT");
	internal static readonly __Symbol _roomfuncno = new __Symbol("ROOMFUNCNO");
	internal static readonly __Symbol _roomname = new __Symbol("ROOMNAME");
	internal static readonly __Symbol _roomarchitectnumber = new __Symbol("ROOMARCHITECTNUMBER");
	internal static readonly __Symbol _roomuserroomno = new __Symbol("ROOMUSERROOMNO");
	internal static readonly __Symbol _contractno = new __Symbol("CONTRACTNO");
	internal static readonly __Symbol _contracttext = new __Symbol("CONTRACTTEXT");
	internal static readonly __Symbol _status = new __Symbol("STATUS");
	internal static readonly __Symbol _documentcount = new __Symbol("DOCUMENTCOUNT");
	internal static readonly __Symbol _clearcomponents = new __Symbol("CLEARCOMPONENTS");
	internal static readonly __Symbol _tdbmaintenance = new __Symbol("TDBMAINTENANCE");
	internal static readonly __Symbol _tdbsystemclassification = new __Symbol("TDBSYSTEMCLASSIFICATION");
	/// <summary>
	/// Being declared last, this is the final symbol the type initializer builds. A field added
	/// after it would be built later still. None of these initializers reads another field, so the
	/// order in which fields are added or rearranged changes no value.
	/// </summary>
	internal static readonly __Symbol _tendergroupoccurrenceaccumulated = new __Symbol("TENDERGROUPOCCURRENCEACCUMULATED");
}
