/*
 * Connects a native host add-on to managed code and carries the load and unload support that the
 * mixed module needs. At load, Initialize preloads four named assemblies from a folder read from
 * the registry and hooks assembly resolution to that folder; InitializeAddOn then copies the host
 * version, locale and window handle into static configuration and registers a native bridge. Most
 * other methods are entry points from native code: they convert GS.UniString arguments with vh,
 * call a handler taken from Interoperability.ManagedGlobals, and pass any returned message to vs
 * next to the caller's output buffer, returning the handler's bool. Typed
 * AllocateBuffer/FreeBuffer groups size native arrays with NativeNew and NativeDelete. The rest
 * keeps module state in static fields, reference-counts an exit lock, holds stage messages in a
 * GCHandle for load-failure reports, and runs domain exit callbacks at most once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Input;
using Microsoft.Win32;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these statics at one address for the life of the domain,
	/// so native code can hold a pointer to it. This counter is a once-flag: OnDomainUnload swaps
	/// it from 0 to 1 with Interlocked.Exchange, and only the caller that saw 0 runs the exit work.
	/// </summary>
	[FixedAddressValueType]
	internal static int domainUnloaded;

	/// <summary>
	/// Load-progress marker; ResetNativeProgress puts it back to its default value.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress nativeProgress;

	/// <summary>
	/// Per-process load-progress marker; ResetPerProcessProgress clears it to default.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress perProcessProgress;

	/// <summary>
	/// Nonzero once the domain side has started up; OnDomainUnload does nothing while this is 0,
	/// and ResetDomainInitialized sets it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int domainInitialized;

	/// <summary>
	/// Cleared by ResetNativeInitialized.
	/// </summary>
	[FixedAddressValueType]
	internal static bool nativeInitialized;

	/// <summary>
	/// Progress marker for vtable setup, cleared by ResetVtablesProgress.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress vtablesProgress;

	/// <summary>
	/// Progress marker for the app-domain stage, cleared by ResetAppDomainProgress.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress appDomainProgress;

	/// <summary>
	/// Encoded pointer to the next free slot in the app-domain exit list; _initatexit_app_domain
	/// sets it equal to the start, so a fresh list is empty.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// GCHandle value for the exit lock as a raw pointer; null means no lock is held, and
	/// GetAtExitLock returns null in that case.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* atExitLockHandle;

	/// <summary>
	/// Number of outstanding InitializeAtExitLock calls; AddAtExitLockRef restarts it at 0 whenever
	/// it has to create a new lock.
	/// </summary>
	[FixedAddressValueType]
	internal static int atExitLockRefCount;

	/// <summary>
	/// Capacity of the app-domain exit list in entries, set to 32 for a 256-byte block (8 bytes per
	/// function pointer).
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Encoded pointer to the start of the app-domain exit list; it has to go through DecodePointer
	/// before it can be dereferenced.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Windows API that reverses EncodePointer; it only gives a usable address for values encoded
	/// in the same process.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public static unsafe extern void* DecodePointer(void* _Ptr);

	/// <summary>
	/// Windows API that scrambles a pointer for storage; the exit-list start pointers below are
	/// stored only in this encoded form.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public static unsafe extern void* EncodePointer(void* _Ptr);

	/// <summary>
	/// Native entry points are bound by their C++ decorated names with cdecl calling, so the
	/// declared parameter types must match the native signatures exactly.
	/// </summary>
	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?SetWindowPos@@$$J0YAHPEAUHWND__@@0HHHHI@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int SetWindowPos(HWND__* hWnd, HWND__* hWndInsertAfter, int x, int y, int width, int height, uint flags);

	/// <summary>
	/// Native allocation used by every AllocateBuffer overload; each passes a byte count, a default
	/// ExceptionBehaviour and true.
	/// </summary>
	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??2@YAPEAX_K$$QEAW4ExceptionBehaviour@MemoryManager@GS@@_N@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* NativeNew(ulong size, GS.MemoryManager.ExceptionBehaviour behaviour, [MarshalAs(UnmanagedType.U1)] bool flag);

	/// <summary>
	/// Releases blocks obtained from NativeNew; every FreeBuffer overload calls it.
	/// </summary>
	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??3@YAXPEAX@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void NativeDelete(void* memory);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxQueryExceptionSize", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_CxxThrowException", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxDetectRethrow", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxUnregisterExceptionObject", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* storage, int rethrow);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxExceptionFilter", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buildObject);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxRegisterExceptionObject", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

	/// <summary>
	/// The ConstructUniString overloads take the storage to build in as self and return it; a
	/// GS.UniString built this way has to be paired with DestroyUniString.
	/// </summary>
	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??0UniString@GS@@QEAA@XZ", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe GS.UniString* ConstructUniString(GS.UniString* self);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??0UniString@GS@@QEAA@AEBV01@@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe GS.UniString* ConstructUniString(GS.UniString* self, GS.UniString* other);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??1UniString@GS@@QEAA@XZ", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyUniString(GS.UniString* self);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?CStr@UniString@GS@@QEBAPEBGXZ", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort* GetUniStringCStr(GS.UniString.UStr* str);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?IsEmpty@UniString@GS@@QEBA_NXZ", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool IsUniStringEmpty(GS.UniString* self);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??0UniString@GS@@QEAA@PEBG@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe GS.UniString* ConstructUniString(GS.UniString* self, ushort* chars);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??4UniString@GS@@QEAAAEAV01@AEBV01@@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe GS.UniString* AssignUniString(GS.UniString* self, GS.UniString* other);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?Append@UniString@GS@@QEAAAEAV12@AEBV12@@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe GS.UniString* AppendUniString(GS.UniString* self, GS.UniString* other);

	/// <summary>
	/// The target string, the source buffer, a length and a capacity are passed through unchanged;
	/// the returned UStr comes from native code.
	/// </summary>
	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?Convert_UTF8_ToUTF16@UniString@GS@@CAPEAUUStr@12@PEAU312@PEBDII@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe GS.UniString.UStr* ConvertUtf8ToUtf16(GS.UniString* target, GS.UniString.UStr* source, uint length, uint capacity);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?Free@UStr@UniString@GS@@SAXPEAU312@@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FreeUStr(GS.UniString.UStr* str);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__FrameUnwindFilter", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__current_exception_context", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void** __current_exception_context();

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?terminate@@YAXXZ", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__current_exception", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void** __current_exception();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_cexit", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Sleep", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint milliseconds);

	[DllImport(".", CallingConvention = CallingConvention.Cdecl, EntryPoint = "abort", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	/// <summary>
	/// Looks for name + ".dll" in a folder read from the registry and loads it with
	/// Assembly.LoadFrom; returns null when the file is absent. The value in the local-machine key
	/// wins over the current-user key, and that one wins over a folder under Program Files (x86).
	/// </summary>
	internal static Assembly TryLoadManagedAssemblyFromResource(string name)
	{
		string assemblyPath = "archicad-addon-galtenix-folder-path";
		string currentUserKey = "HKEY_CURRENT_USER\\Software\\galteNix";
		string localMachineKey = "HKEY_LOCAL_MACHINE\\Software\\galteNix";
		string defaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\galteNix";
		// Registry.GetValue returns the default passed in when the key exists but lacks the value,
		// and null when the key itself is missing, so both cases fall back to the default folder.
		string userFolder = (string)Registry.GetValue(currentUserKey, assemblyPath, defaultFolder);
		if (userFolder == null)
		{
			userFolder = defaultFolder;
		}
		// The current-user result is the default here, so the chain runs machine, then user, then
		// built-in. For example, with no machine key but a user value of D:\x, folder ends as
		// D:\x.
		string folder = (string)Registry.GetValue(localMachineKey, assemblyPath, userFolder);
		if (folder == null)
		{
			folder = userFolder;
		}
		// The name is used as given with no extension check, so "Castle.Core" resolves to
		// <folder>\Castle.Core.dll.
		string assemblyFile = folder + "\\" + name + ".dll";
		if (File.Exists(assemblyFile))
		{
			return Assembly.LoadFrom(assemblyFile);
		}
		return null;
	}

	/// <summary>
	/// AssemblyResolve handler: AssemblyName strips version, culture and key token from the full
	/// display name, so only the simple name decides which file is tried.
	/// </summary>
	internal static Assembly TryLoadDevassembly(object sender, ResolveEventArgs args)
	{
		return TryLoadManagedAssemblyFromResource(new AssemblyName(args.Name).Name);
	}

	/// <summary>
	/// Preloads each listed assembly, ignoring whether it was found, then registers the resolve
	/// handler so later failed lookups also search the registry folder. Adding the handler more
	/// than once would make it run once per registration.
	/// </summary>
	internal static void Initialize()
	{
		string[] assemblyNames;
		assemblyNames = new string[4] { "Ninject", "Ninject.Extensions.Conventions", "Ninject.Extensions.Factory", "Castle.Core" };
		for (int i = 0; i < assemblyNames.Length; i++)
		{
			TryLoadManagedAssemblyFromResource(assemblyNames[i]);
		}
		AppDomain.CurrentDomain.AssemblyResolve += TryLoadDevassembly;
	}

	internal static unsafe void InitializeAddOn(GS.UniString* acVersionStr, GS.UniString* addonVersionStr, GS.UniString* archicadLocale, HWND__* acWindow, Interoperability.INativeBridgeAnchor* pBridgeAnchor) {
      string managedString = null;
      // The one local is passed by ref to vh for each native string in turn; the value vh leaves
      // is stored before the next call overwrites it.
      vh(acVersionStr, ref managedString);
      Torvoza.Galtenix.ArchiCAD.Configuration.ArchicadConfiguration.CurrentAcVersion = managedString;
      vh(archicadLocale, ref managedString);
      Torvoza.Galtenix.ArchiCAD.Configuration.ArchicadConfiguration.CurrentAcLocale = managedString;
      // The raw window pointer is wrapped in an IntPtr so managed configuration can hold the host
      // window without unsafe types.
      IntPtr windowHandle = new IntPtr(acWindow);
      Torvoza.Galtenix.ArchiCAD.Configuration.ArchicadConfiguration.CurrentAcWindowHandle = windowHandle;
      vh(addonVersionStr, ref managedString);
      Torvoza.Galtenix.ArchiCAD.Configuration.AddOnConfiguration.CurrentAddOnVersion = managedString;
      // The bridge is registered last, after all configuration values are set, and wraps the
      // anchor pointer given by native code.
      Torvoza.Galtenix.ArchiCAD.GaltenixHandler.RegisterBridgeInContainer(new BridgeToNative(pBridgeAnchor));
   }

   /// <summary>
   /// Window-procedure hook: messages 135 and 132 are marked handled and answered with 4 and 1; for
   /// every other message handled stays as it came in and 0 is returned.
   /// </summary>
   internal static nint HandleWindowMessage(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled) {
      if (msg == 135) {
         handled = true;
         return new IntPtr(4);
      }

      if (msg == 132) {
         handled = true;
         return new IntPtr(1);
      }

      return new IntPtr(0);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool CreatePropertyPanel(HWND__* parent, short width, short height) {
      // The view is stored in ManagedGlobals before nk runs, so ResizePropertyPanel and
      // IsPropertyPanelFocused see it even if nk returns false.
      Interoperability.ManagedGlobals.propertyPanelView = Interoperability.ManagedGlobals.GetGalteNixHandler().CreatePropertyPanel();
      return nk(Interoperability.ManagedGlobals.propertyPanelView, parent, width, height);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool CreateEquipmentPanel(HWND__* parent, short width, short height) {
      // Same order as the property panel: store the new equipment view globally, then pass it to
      // nk with the parent window and size.
      Interoperability.ManagedGlobals.equipmentPanelView = Interoperability.ManagedGlobals.GetGalteNixHandler().CreateEquipmentPanel();
      return nk(Interoperability.ManagedGlobals.equipmentPanelView, parent, width, height);
   }

   /// <summary>
   /// Applies deltas, not absolute sizes: a width of 300 with dx = -20 becomes 280. Calls before
   /// the panel exists are ignored.
   /// </summary>
   internal static void ResizePropertyPanel(int dx, int dy) {
      if (Interoperability.ManagedGlobals.propertyPanelView != null) {
         Interoperability.ManagedGlobals.propertyPanelView.Width = Interoperability.ManagedGlobals.propertyPanelView.Width + dx;
         Interoperability.ManagedGlobals.propertyPanelView.Height = Interoperability.ManagedGlobals.propertyPanelView.Height + dy;
      }
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static bool IsPropertyPanelFocused() {
      // False when no panel has been created; otherwise true while keyboard focus is on the panel
      // or any element inside it.
      return Interoperability.ManagedGlobals.propertyPanelView != null && Interoperability.ManagedGlobals.propertyPanelView.IsKeyboardFocusWithin;
   }

   internal static void ShowPropertyPanel() {
      Interoperability.ManagedGlobals.GetGalteNixHandler().SetPropertyPanelVisibility(true);
   }

   internal static void HidePropertyPanel() {
      Interoperability.ManagedGlobals.GetGalteNixHandler().SetPropertyPanelVisibility(false);
   }

   /// <summary>
   /// Adds dx and dy to the equipment view's current width and height; does nothing until
   /// CreateEquipmentPanel has stored a view.
   /// </summary>
   internal static void ResizeEquipmentPanel(int dx, int dy) {
      if (Interoperability.ManagedGlobals.equipmentPanelView != null) {
         Interoperability.ManagedGlobals.equipmentPanelView.Width = Interoperability.ManagedGlobals.equipmentPanelView.Width + dx;
         Interoperability.ManagedGlobals.equipmentPanelView.Height = Interoperability.ManagedGlobals.equipmentPanelView.Height + dy;
      }
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static bool IsEquipmentPanelFocused() {
      // Short-circuits on null, so asking before creation returns false instead of throwing.
      return Interoperability.ManagedGlobals.equipmentPanelView != null && Interoperability.ManagedGlobals.equipmentPanelView.IsKeyboardFocusWithin;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static bool PassKeyPressed(short key, [MarshalAs(UnmanagedType.U1)] bool isSpecial, Interoperability.SpecialKey specialKey) {
      // The key code is reinterpreted as a char, and specialKey is cast to the WPF Key enum by
      // numeric value, so the two enums must share numbering for special keys to map correctly.
      return Interoperability.ManagedGlobals.GetGalteNixHandler().PassKeyPressedEventToWPFUserControl((char)key, isSpecial, (Key)specialKey);
   }

   internal static void ShowEquipmentPanel() {
      Interoperability.ManagedGlobals.GetGalteNixHandler().SetEquipmentPanelVisibility(true);
   }

   internal static void HideEquipmentPanel() {
      Interoperability.ManagedGlobals.GetGalteNixHandler().SetEquipmentPanelVisibility(false);
   }

   internal static unsafe void ClearZoneLink(GS.UniString* guid) {
      GS.UniString* someUnimangedString = guid;
      string managedObjectGuid = null;
      // The native GUID string is converted into a managed string before the handler is called.
      vh(someUnimangedString, ref managedObjectGuid);
      Interoperability.ManagedGlobals.GetGalteNixHandler().ClearZoneLink(managedObjectGuid);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OpenAttributeConfiguration(GS.UniString* errMsg) {
      string managedErrorMsg = null;
      // The handler fills the message through ref; it is handed to vs with errMsg whether the call
      // succeeded or not.
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().OpenAttributeConfiguration(ref managedErrorMsg);
      vs(managedErrorMsg, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static bool Logout() {
      // Always reports true; any failure inside Logout surfaces as an exception, not as a false
      // return.
      Interoperability.ManagedGlobals.GetGalteNixHandler().Logout();
      return true;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static bool IsLoggedIn() {
      return Interoperability.ManagedGlobals.GetGalteNixHandler().IsLoggedIn();
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OpenObjectConfiguration(GS.UniString* objGuid, GS.UniString* errMsg) {
      GS.UniString* someUnimangedString = objGuid;
      string managedObjectGuid = null;
      // Converts the object GUID, lets the handler open the dialog, then gives any message from
      // the handler to vs with errMsg and returns the handler's result.
      vh(someUnimangedString, ref managedObjectGuid);
      string managedString = null;
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().OpenObjectConfiguration(managedObjectGuid, ref managedString);
      vs(managedString, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OpenOccurrenceConfiguration(GS.UniString* objGuid, GS.UniString* errMsg) {
      GS.UniString* someUnimangedString = objGuid;
      string managedObjectGuid = null;
      // Same flow as OpenObjectConfiguration, but routed to the occurrence configuration handler.
      vh(someUnimangedString, ref managedObjectGuid);
      string managedString = null;
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().OpenOccurrenceConfiguration(managedObjectGuid, ref managedString);
      vs(managedString, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OpenLinkRoomDialog(GS.UniString* guid, [MarshalAs(UnmanagedType.U1)] bool newRoom, GS.UniString* errMsg) {
      GS.UniString* someUnimangedString = guid;
      string managedObjectGuid = null;
      // newRoom is passed to the handler unchanged along with the converted GUID.
      vh(someUnimangedString, ref managedObjectGuid);
      string managedString = null;
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().OpenLinkRoomDialog(managedObjectGuid, newRoom, ref managedString);
      vs(managedString, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OpenLinkObjectsDialog(GS.UniString* guid, [MarshalAs(UnmanagedType.U1)] bool newObject, GS.UniString* errMsg) {
      GS.UniString* someUnimangedString = guid;
      string managedObjectGuid = null;
      // newObject is forwarded as is; the message and result flow back the same way as the other
      // dialog entry points.
      vh(someUnimangedString, ref managedObjectGuid);
      string managedString = null;
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().OpenLinkObjectsDialog(managedObjectGuid, newObject, ref managedString);
      vs(managedString, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool TryOpenRDSForSelectedZone(int roomId, GS.UniString* errMsg) {
      string managedErrorMsg = null;
      // roomId crosses unchanged as an int; only the message needs conversion.
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().TryOpenRDSForSelectedZone(roomId, ref managedErrorMsg);
      vs(managedErrorMsg, errMsg);
      return result;
   }

   internal static unsafe void OnNewZoneCreated(GS.UniString* objGuid) {
      GS.UniString* someUnimangedString = objGuid;
      string objectGuid = null;
      // Converts the new zone's GUID and notifies the handler; nothing is returned to native code.
      vh(someUnimangedString, ref objectGuid);
      Interoperability.ManagedGlobals.GetGalteNixHandler().OnNewZoneCreated(objectGuid);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool NotifyZoneSelectionChange(GS.w* zones, GS.UniString* errMsg) {
      GS.w* someIntArray = zones;
      IList<string> managedObjectGuids = null;
      // pe fills a managed list from the native array; selection changes go to the selection
      // handler, not the main handler.
      pe(someIntArray, ref managedObjectGuids);
      string managedMessage = null;
      bool result = Interoperability.ManagedGlobals.GetACSelectionHandler().NotifyZoneSelectionChange(managedObjectGuids, ref managedMessage);
      vs(managedMessage, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool NotifyObjectSelectionChange(GS.w* objects, GS.UniString* errMsg) {
      GS.w* someIntArray = objects;
      IList<string> managedObjectGuids = null;
      // Same as zone selection, but the handler's object-selection method is called.
      pe(someIntArray, ref managedObjectGuids);
      string managedMessage = null;
      bool result = Interoperability.ManagedGlobals.GetACSelectionHandler().NotifyObjectSelectionChange(managedObjectGuids, ref managedMessage);
      vs(managedMessage, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OpenItemToFavoriteDialog(GS.UniString* errMsg) {
      string managedErrorMsg = null;
      // Only a message and a bool cross back; the dialog takes no arguments from native code.
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().OpenItemToFavoriteDialog(ref managedErrorMsg);
      vs(managedErrorMsg, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OpenImportRoomsDialog(GS.UniString* errMsg) {
      string managedErrorMsg = null;
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().OpenImportRoomsDialog(ref managedErrorMsg);
      vs(managedErrorMsg, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool UnsupportedCommand(GS.UniString* guid, GS.UniString* errMsg) {
      GS.UniString* someUnimangedString = guid;
      string managedObjectGuid = null;
      // The GUID is converted, but the result is fixed: vs gets null with errMsg and the method
      // returns false.
      vh(someUnimangedString, ref managedObjectGuid);
      vs(null, errMsg);
      return false;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OpenSyncZonesDialog(GS.UniString* resultStr, GS.UniString* errMsg) {
      string managedMessage = null;
      string managedErrorMsg = null;
      // Two outputs come back: a result text for resultStr and an error text for errMsg, each
      // passed through vs separately.
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().OpenSyncZonesDialog(ref managedMessage, ref managedErrorMsg);
      vs(managedMessage, resultStr);
      vs(managedErrorMsg, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OpenSyncObjectsDialog(GS.UniString* objGuid, GS.UniString* resultStr, GS.UniString* errMsg) {
      GS.UniString* someUnimangedString = objGuid;
      string managedObjectGuid = null;
      vh(someUnimangedString, ref managedObjectGuid);
      string managedMessage = null;
      string managedErrorMsg = null;
      // The object GUID goes in; result and error texts come back in separate buffers, in that
      // order.
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().OpenSyncObjectsDialog(managedObjectGuid, ref managedMessage, ref managedErrorMsg);
      vs(managedMessage, resultStr);
      vs(managedErrorMsg, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OpenSyncInstancesDialog(GS.UniString* objGuid, GS.UniString* resultStr, GS.UniString* errMsg) {
      GS.UniString* someUnimangedString = objGuid;
      string managedObjectGuid = null;
      vh(someUnimangedString, ref managedObjectGuid);
      string managedMessage = null;
      string managedErrorMsg = null;
      // Same shape as OpenSyncObjectsDialog, routed to the instance sync handler.
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().OpenSyncInstancesDialog(managedObjectGuid, ref managedMessage, ref managedErrorMsg);
      vs(managedMessage, resultStr);
      vs(managedErrorMsg, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool ShowLinkedZonesDialog(GS.UniString* errMsg) {
      string managedErrorMsg = null;
      // No input besides the error buffer; the handler reports through the ref message.
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().ShowLinkedZonesDialog(ref managedErrorMsg);
      vs(managedErrorMsg, errMsg);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool ShowLinkedObjectsDialog(GS.UniString* objGuid, GS.UniString* errMsg) {
      GS.UniString* someUnimangedString = objGuid;
      string managedObjectGuid = null;
      vh(someUnimangedString, ref managedObjectGuid);
      string managedErrorMsg = null;
      // The converted GUID selects whose linked objects are shown.
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().ShowLinkedObjectsDialog(managedObjectGuid, ref managedErrorMsg);
      vs(managedErrorMsg, errMsg);
      return result;
   }

   internal static void StartIpcService() {
      Interoperability.ManagedGlobals.GetGalteNixHandler().StartIpcService();
   }

   internal static void StopIpcService() {
      // Blocks the calling native thread until the async stop finishes; Task.Wait wraps any
      // failure in an AggregateException.
      Interoperability.ManagedGlobals.GetGalteNixHandler().StopIpcServiceAsync().Wait();
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool TryGetObjectConfigName(GS.UniString* configName) {
      string managedConfigName = null;
      // When the handler returns false the config name may still be null; it is passed to vs with
      // configName in either case.
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().TryGetObjectConfigName(ref managedConfigName);
      vs(managedConfigName, configName);
      return result;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool TryGetRoomConfigName(GS.UniString* configName) {
      string managedConfigName = null;
      bool result = Interoperability.ManagedGlobals.GetGalteNixHandler().TryGetRoomConfigName(ref managedConfigName);
      vs(managedConfigName, configName);
      return result;
   }

   internal static void NotifyContextEntry() {
      // Goes to the context subscriber from ManagedGlobals, not to the main handler.
      Interoperability.ManagedGlobals.GetContextSubscriber().NotifyContextEntry();
   }

   internal static unsafe void NotifyIfcExported(GS.UniString* ifcFilePath) {
      GS.UniString* someUnimangedString = ifcFilePath;
      string managedIFCFilePath = null;
      // The exported file path is converted and passed to the handler's IFCExported.
      vh(someUnimangedString, ref managedIFCFilePath);
      Interoperability.ManagedGlobals.GetGalteNixHandler().IFCExported(managedIFCFilePath);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static bool InvokeManagedFunction() {
      // Calls the delegate stored in ManagedGlobals.managedFunction and returns its bool straight
      // to native code.
      return Interoperability.ManagedGlobals.managedFunction.Invoke();
   }

   /// <summary>
   /// Each element type below has a group of four: an initial capacity of 0, an allocator, a
   /// deallocator and an ownership check that returns true.
   /// </summary>
   internal static unsafe uint GetInitialCapacity(GS.w* array) {
      return 0u;
   }

   internal static unsafe GS.UniString* AllocateBuffer(GS.w* array, uint bufferCapacity, GS.UniString* oldBuffer) {
      // Allocates capacity × 16 bytes; the product is computed as ulong, so even uint.MaxValue ×
      // 88 (about 3.8e11) cannot overflow. A capacity of 10 asks NativeNew for 160 bytes.
      return (GS.UniString*)NativeNew((ulong)bufferCapacity * 16uL, default(GS.MemoryManager.ExceptionBehaviour), true);
   }

   internal static unsafe void FreeBuffer(GS.w* array, GS.UniString* buffer) {
      // Buffers from AllocateBuffer go back through NativeDelete, the matching native release.
      NativeDelete(buffer);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OwnsBuffer(GS.w* array, GS.UniString* buffer) {
      return true;
   }

   internal static unsafe uint GetInitialCapacity(GS.d* array) {
      return 0u;
   }

   internal static unsafe Interoperability.ACClassification* AllocateBuffer(GS.d* array, uint bufferCapacity, Interoperability.ACClassification* oldBuffer) {
      // 40 bytes per ACClassification element: a capacity of 3 allocates 120 bytes.
      return (Interoperability.ACClassification*)NativeNew((ulong)bufferCapacity * 40uL, default(GS.MemoryManager.ExceptionBehaviour), true);
   }

   internal static unsafe void FreeBuffer(GS.d* array, Interoperability.ACClassification* buffer) {
      NativeDelete(buffer);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OwnsBuffer(GS.d* array, Interoperability.ACClassification* buffer) {
      return true;
   }

   internal static unsafe uint GetInitialCapacity(GS.ab* array) {
      return 0u;
   }

   internal static unsafe Interoperability.ExternalParameter* AllocateBuffer(GS.ab* array, uint bufferCapacity, Interoperability.ExternalParameter* oldBuffer) {
      // 56 bytes per ExternalParameter element.
      return (Interoperability.ExternalParameter*)NativeNew((ulong)bufferCapacity * 56uL, default(GS.MemoryManager.ExceptionBehaviour), true);
   }

   internal static unsafe void FreeBuffer(GS.ab* array, Interoperability.ExternalParameter* buffer) {
      NativeDelete(buffer);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OwnsBuffer(GS.ab* array, Interoperability.ExternalParameter* buffer) {
      return true;
   }

   internal static unsafe uint GetInitialCapacity(GS.ac* array) {
      return 0u;
   }

   internal static unsafe Interoperability.ACPropertyValue* AllocateBuffer(GS.ac* array, uint bufferCapacity, Interoperability.ACPropertyValue* oldBuffer) {
      // 56 bytes per ACPropertyValue element, the same size used for ExternalParameter.
      return (Interoperability.ACPropertyValue*)NativeNew((ulong)bufferCapacity * 56uL, default(GS.MemoryManager.ExceptionBehaviour), true);
   }

   internal static unsafe void FreeBuffer(GS.ac* array, Interoperability.ACPropertyValue* buffer) {
      NativeDelete(buffer);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OwnsBuffer(GS.ac* array, Interoperability.ACPropertyValue* buffer) {
      return true;
   }

   internal static unsafe uint GetInitialCapacity(GS.ad* array) {
      return 0u;
   }

   internal static unsafe Interoperability.ACElementInfo* AllocateBuffer(GS.ad* array, uint bufferCapacity, Interoperability.ACElementInfo* oldBuffer) {
      // 72 bytes per ACElementInfo element: a capacity of 4 allocates 288 bytes.
      return (Interoperability.ACElementInfo*)NativeNew((ulong)bufferCapacity * 72uL, default(GS.MemoryManager.ExceptionBehaviour), true);
   }

   internal static unsafe void FreeBuffer(GS.ad* array, Interoperability.ACElementInfo* buffer) {
      NativeDelete(buffer);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OwnsBuffer(GS.ad* array, Interoperability.ACElementInfo* buffer) {
      return true;
   }

   internal static unsafe uint GetInitialCapacity(GS.ae* array) {
      return 0u;
   }

   internal static unsafe Interoperability.ZoneHeader* AllocateBuffer(GS.ae* array, uint bufferCapacity, Interoperability.ZoneHeader* oldBuffer) {
      // 48 bytes per ZoneHeader element: a capacity of 10 allocates 480 bytes.
      return (Interoperability.ZoneHeader*)NativeNew((ulong)bufferCapacity * 48uL, default(GS.MemoryManager.ExceptionBehaviour), true);
   }

   internal static unsafe void FreeBuffer(GS.ae* array, Interoperability.ZoneHeader* buffer) {
      NativeDelete(buffer);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OwnsBuffer(GS.ae* array, Interoperability.ZoneHeader* buffer) {
      return true;
   }

   internal static unsafe uint GetInitialCapacity(GS.af* array) {
      return 0u;
   }

   internal static unsafe Interoperability.IFCAttributeHeader* AllocateBuffer(GS.af* array, uint bufferCapacity, Interoperability.IFCAttributeHeader* oldBuffer) {
      // 56 bytes per IFCAttributeHeader element.
      return (Interoperability.IFCAttributeHeader*)NativeNew((ulong)bufferCapacity * 56uL, default(GS.MemoryManager.ExceptionBehaviour), true);
   }

   internal static unsafe void FreeBuffer(GS.af* array, Interoperability.IFCAttributeHeader* buffer) {
      NativeDelete(buffer);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OwnsBuffer(GS.af* array, Interoperability.IFCAttributeHeader* buffer) {
      return true;
   }

   internal static unsafe uint GetInitialCapacity(GS.ag* array) {
      return 0u;
   }

   internal static unsafe Interoperability.IFCPropertyHeader* AllocateBuffer(GS.ag* array, uint bufferCapacity, Interoperability.IFCPropertyHeader* oldBuffer) {
      // 88 bytes per IFCPropertyHeader, the largest element size here: a capacity of 2 allocates
      // 176 bytes.
      return (Interoperability.IFCPropertyHeader*)NativeNew((ulong)bufferCapacity * 88uL, default(GS.MemoryManager.ExceptionBehaviour), true);
   }

   internal static unsafe void FreeBuffer(GS.ag* array, Interoperability.IFCPropertyHeader* buffer) {
      NativeDelete(buffer);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OwnsBuffer(GS.ag* array, Interoperability.IFCPropertyHeader* buffer) {
      return true;
   }

   internal static unsafe uint GetInitialCapacity(GS.ah* array) {
      return 0u;
   }

   internal static unsafe Interoperability.ParameterValue* AllocateBuffer(GS.ah* array, uint bufferCapacity, Interoperability.ParameterValue* oldBuffer) {
      // 40 bytes per ParameterValue element.
      return (Interoperability.ParameterValue*)NativeNew((ulong)bufferCapacity * 40uL, default(GS.MemoryManager.ExceptionBehaviour), true);
   }

   internal static unsafe void FreeBuffer(GS.ah* array, Interoperability.ParameterValue* buffer) {
      NativeDelete(buffer);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OwnsBuffer(GS.ah* array, Interoperability.ParameterValue* buffer) {
      return true;
   }

   internal static unsafe uint GetInitialCapacity(GS.ai* array) {
      return 0u;
   }

   internal static unsafe Interoperability.ACFavorite* AllocateBuffer(GS.ai* array, uint bufferCapacity, Interoperability.ACFavorite* oldBuffer) {
      // 64 bytes per ACFavorite element.
      return (Interoperability.ACFavorite*)NativeNew((ulong)bufferCapacity * 64uL, default(GS.MemoryManager.ExceptionBehaviour), true);
   }

   internal static unsafe void FreeBuffer(GS.ai* array, Interoperability.ACFavorite* buffer) {
      NativeDelete(buffer);
   }

   [return: MarshalAs(UnmanagedType.U1)]
   internal static unsafe bool OwnsBuffer(GS.ai* array, Interoperability.ACFavorite* buffer) {
      return true;
   }

	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		// Carries both the exception that failed the load and the one raised while cleaning up
		// after it; either may be null.
		throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new b.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new b.ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		// Handlers added here run when the module is torn down; InitializeUninitializer registers
		// OnDomainUnload this way.
		b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		// Reason values 0 and 1 give false; any larger value gives true.
		uint reason = __scrt_native_dllmain_reason;
		if (reason <= 1u)
		{
			return false;
		}
		return true;
	}

	[SecuritySafeCritical]
	internal static unsafe int KeepAliveCookie(void* cookie)
	{
		// Always returns 0.
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInitializationNeeded()
	{
		// True in two cases: wg() holds while mf is false, or wh() holds while ml is false and
		// native startup is still uninitialized.
		if ((wg() && !mf) || (wh() && !ml && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized))
		{
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasNativeStartup()
	{
		return md;
	}

	internal static void ResetDomainInitialized()
	{
		domainInitialized = 0;
	}

	internal static void ResetDomainUnloaded()
	{
		domainUnloaded = 0;
	}

	internal static void ResetNativeInitialized()
	{
		nativeInitialized = false;
	}

	internal static void ResetVtablesProgress()
	{
		vtablesProgress = default(b.Progress);
	}

	internal static void ResetNativeProgress()
	{
		nativeProgress = default(b.Progress);
	}

	internal static void ResetAppDomainProgress()
	{
		appDomainProgress = default(b.Progress);
	}

	internal static void ResetPerProcessProgress()
	{
		perProcessProgress = default(b.Progress);
	}

	[SecuritySafeCritical]
	internal static unsafe void InitializeDefaultDomainSupport(b.LanguageSupport* languageSupport)
	{
		// The stage message is stored before wk runs, so a failure reported later through
		// GetHandleString names this step.
		SetHandleString((ar*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		wk();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void InitializeUninitializer(b.LanguageSupport* languageSupport)
	{
		// The stage message is updated first, then OnDomainUnload is registered so domain teardown
		// reaches the exit callbacks.
		SetHandleString((ar*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(OnDomainUnload));
	}

	[SecurityCritical]
	internal static void RunAppExitCallbacks()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal static unsafe int DomainExitCallback(void* cookie)
	{
		// The exit callbacks run first; mf and ml are then cleared, and native runtime exit plus
		// the startup-state reset happen only when mi was set.
		_exit_callback();
		mf = false;
		if (mi)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			mi = false;
		}
		ml = false;
		return 0;
	}

	[SecurityCritical]
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnDomainUnload(object sender, EventArgs e)
	{
		// Runs only after domain initialization, and only for the first caller:
		// Interlocked.Exchange returns the old value, so later calls see 1 and skip.
		if (domainInitialized != 0 && Interlocked.Exchange(ref domainUnloaded, 1) == 0)
		{
			// The decrement result is captured before the callbacks run; xb is called only when
			// this was the last count on mg.
			bool flag = Interlocked.Decrement(ref mg) == 0;
			RunAppExitCallbacks();
			if (flag)
			{
				xb();
			}
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void CleanupAfterFailure(b.LanguageSupport* languageSupport, Exception innerException)
	{
		try
		{
			// Undoes the mg increment from InitializeLanguageSupport, using the same last-count
			// test as OnDomainUnload.
			bool flag = Interlocked.Decrement(ref mg) == 0;
			RunAppExitCallbacks();
			if (flag)
			{
				xb();
			}
		}
		catch (Exception nestedException)
		{
			// A failure during cleanup is not allowed to hide the first one: both are wrapped in
			// one nested load exception.
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch
		{
			// The bare catch handles thrown objects that do not arrive as Exception, so no nested
			// exception is available and null is passed.
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal static unsafe b.LanguageSupport* ConstructLanguageSupport(b.LanguageSupport* languageSupport)
	{
		// Gives the holder a GCHandle so SetHandleString and GetHandleString can be used; this
		// must come before either of them.
		AllocateHandle((ar*)languageSupport);
		return languageSupport;
	}

	[SecurityCritical]
	internal static unsafe void DestructLanguageSupport(b.LanguageSupport* languageSupport)
	{
		// Frees the handle and zeroes the holder; the string accessors cannot be used on it
		// afterwards.
		FreeHandle((ar*)languageSupport);
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal static unsafe void InitializeLanguageSupport(b.LanguageSupport* languageSupport)
	{
		// Records whether mg was incremented, so the catch blocks undo the increment only when it
		// happened.
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// Default failure text; later stages may overwrite it, and the catch reports whatever
			// text is current.
			SetHandleString((ar*)languageSupport, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				// The increment and the flag are set together in a finally block of a constrained
				// region, so an asynchronous abort cannot land between them on runtimes that
				// honour such regions.
				Interlocked.Increment(ref mg);
				flag = true;
			}
			wy(languageSupport);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				CleanupAfterFailure(languageSupport, ex);
			}
			// After any cleanup, the load fails with the most recent stage message and the
			// original exception.
			ThrowModuleLoadException(GetHandleString((ar*)languageSupport), ex);
		}
		catch
		{
			if (flag)
			{
				CleanupAfterFailure(languageSupport, null);
			}
			ThrowModuleLoadException(GetHandleString((ar*)languageSupport), null);
		}
	}

	[SecuritySafeCritical]
	internal static unsafe string GetHandleString(ar* handleHolder)
	{
		// The first 8 bytes of the holder are the GCHandle value written by AllocateHandle; a
		// zeroed holder makes the cast throw InvalidOperationException.
		IntPtr value = new IntPtr(*(long*)handleHolder);
		GCHandle gCHandle = (GCHandle)value;
		return (string)gCHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ar* SetHandleString(ar* handleHolder, string text)
	{
		IntPtr value = new IntPtr(*(long*)handleHolder);
		GCHandle gCHandle = (GCHandle)value;
		// Replaces the handle's target in place, so the holder keeps the same handle value and
		// only the referenced string changes.
		gCHandle.Target = text;
		return handleHolder;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(ar* handleHolder)
	{
		IntPtr value = new IntPtr(*(long*)handleHolder);
		GCHandle gCHandle = (GCHandle)value;
		// Frees the handle, then zeroes the holder so a stale handle value is not left behind.
		gCHandle.Free();
		*(long*)handleHolder = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe ar* AllocateHandle(ar* handleHolder)
	{
		// Allocates a normal handle with a null target; SetHandleString later sets the string it
		// holds.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)handleHolder = intPtr.ToInt64();
		return handleHolder;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ValueType GetAtExitLock()
	{
		// With no lock recorded, null is returned instead of a handle.
		if (atExitLockHandle != null)
		{
			IntPtr ptr = new IntPtr(atExitLockHandle);
			return (ValueType)GCHandle.FromIntPtr(ptr);
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void SetAtExitLock(object value)
	{
		// Clears the raw handle field before xn(value) runs.
		atExitLockHandle = null;
		xn(value);
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsAtExitLockValid()
	{
		bool result;
		// Valid means xo() returns non-null; nothing else is checked.
		if (xo() != null)
		{
			result = true;
			return result;
		}
		result = false;
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void AddAtExitLockRef()
	{
		// Creates the lock lazily and restarts the count, so the first call leaves the count at 1.
		if (!IsAtExitLockValid())
		{
			SetAtExitLock(new object());
			atExitLockRefCount = 0;
		}
		atExitLockRefCount++;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ReleaseAtExitLockRef()
	{
		// Each release pairs with one add: two InitializeAtExitLock calls followed by two
		// UninitializeAtExitLock calls bring the count 2 → 1 → 0, and only the second calls xp.
		atExitLockRefCount--;
		if (atExitLockRefCount == 0)
		{
			xp();
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeAtExitLock()
	{
		// Takes a reference and reports whether a lock now exists; callers go ahead only on true.
		AddAtExitLockRef();
		return IsAtExitLockValid();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void UninitializeAtExitLock()
	{
		ReleaseAtExitLockRef();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe int _initatexit_m()
	{
		// The comparison with num is just a comparison with true.
		bool num = true;
		int result = 0;
		if (InitializeAtExitLock() == num)
		{
			// 256 bytes hold 32 function pointers of 8 bytes; the start is stored encoded, and
			// start equals end, so the list begins empty.
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			mx = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			nb = mx;
			my = 32ul;
			// Returns 1 only when the lock was set up, otherwise 0 and no list is allocated.
			result = 1;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe int _initatexit_app_domain()
	{
		bool num = true;
		if (InitializeAtExitLock() == num)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			// Same layout as _initatexit_m but stored in the app-domain fields: an encoded start,
			// an equal end and a size of 32.
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32ul;
		}
		// Returns 1 even when the lock could not be set up, in which case the list fields are left
		// unchanged.
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// Uses the module that declares b.ThisModule, so tokens are resolved against this module's
		// metadata.
		return typeof(b.ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken) {
      ModuleHandle moduleHandle = GetThisModuleHandle();
      // The pointer value is treated as a metadata token and cut to 32 bits before resolution; a
      // value that is not a method token in this module makes ResolveMethodHandle throw.
      RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
      IntPtr value = methodHandle.GetFunctionPointer();
      // Returns the method's entry address as an unmanaged function pointer that native code can
      // call directly.
      return (delegate*<void*>)value.ToPointer();
   }
}
