/*
 * Holds the program entry point and the helpers around uBenchmark.benchmark_window: waiting on and
 * stopping a launched game process, finding which Direct3D version the default adapter supports,
 * picking entries in resolution combo boxes, turning frame counts into FPS, naming saved results,
 * building SVG path pieces and copying directories. Main only runs the window, and
 * thread_wait_for_exe runs wait_for_process on a worker thread, reporting back through a
 * thread_helper's _is_finished field. The Direct3D probes create a device, hand it to a stub
 * through attach and release it at once, and check_d3d_api combines their codes into one value.
 * The rest handles module start-up and shutdown: failure text kept behind a GCHandle for load
 * errors, a shared counter sa that decides which caller runs the final cleanup, and 256-byte exit
 * lists sized for 32 entries.
 */
#pragma warning disable CA1069
#pragma warning disable CS0162
#pragma warning disable CS8632
#pragma warning disable CA5391
#pragma warning disable CA2118
#pragma warning disable IL3000
#pragma warning disable IL3000
#pragma warning disable IL2036
#pragma warning disable IL3002
#pragma warning disable IL3001
#pragma warning disable SYSLIB1045
#pragma warning disable CS9193

using c;
using std;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Media;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;
using Timer = System.Windows.Forms.Timer;

internal partial class Module1
{
    /// <summary>
    /// Once-only guard for ye: the first caller to swap it from 0 to 1 with Interlocked.Exchange
    /// runs the exit path, and later callers see 1 and return; xo puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int rs;

    [FixedAddressValueType]
    internal static Progress ru;

    [FixedAddressValueType]
    internal static Progress rw;

    /// <summary>
    /// ye does nothing while this is 0; xn sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int sb;

    [FixedAddressValueType]
    internal static bool sd;

    [FixedAddressValueType]
    internal static Progress se;

    [FixedAddressValueType]
    internal static Progress sg;

    /// <summary>
    /// End pointer of the app-domain exit list; _initatexit_app_domain starts it equal to the begin
    /// pointer, so the list begins empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// A GCHandle kept as a raw pointer; yn rebuilds the handle from it and yo clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* ue;

    /// <summary>
    /// Nesting count kept by yt and yu; yt starts it at 0 when ys reports nothing in place, and yu
    /// calls yr when the count drops back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int uf;

    /// <summary>
    /// Capacity of the app-domain exit list in entries: 32 entries of 8 bytes fill the 256-byte
    /// block allocated for it.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    /// <summary>
    /// Start of the app-domain exit list, stored in the form EncodePointer returns rather than as a
    /// plain address.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Windows pointer-encoding pair; a pointer saved through EncodePointer, as both exit-list
    /// pointers are, must go back through DecodePointer before it can be dereferenced.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public static extern unsafe void* DecodePointer(void* _Ptr);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern unsafe void* EncodePointer(void* _Ptr);

    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ah* zd(ag* p0, ulong p1);

    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ulong ze(ag* p0);

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CloseHandle", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CloseHandle(void* p0);

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "OpenProcess", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* OpenProcess(uint p0, int p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Process32NextW", SetLastError = true)]
    internal static extern unsafe int Process32NextW(void* p0, tagPROCESSENTRY32W* p1);

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Process32FirstW", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int Process32FirstW(void* p0, tagPROCESSENTRY32W* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CreateToolhelp32Snapshot", SetLastError = true)]
    internal static extern unsafe void* CreateToolhelp32Snapshot(uint p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Sleep", SetLastError = true)]
    internal static extern void Sleep(uint p0);

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CreateProcessA", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int CreateProcessA(sbyte* p0, sbyte* p1, _SECURITY_ATTRIBUTES* p2, _SECURITY_ATTRIBUTES* p3, int p4, uint p5, void* p6, sbyte* p7, _STARTUPINFOA* p8, _PROCESS_INFORMATION* p9);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [PreserveSig]
    internal static extern unsafe ah* zg(ah* p0, sbyte* p1);

    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void zh(ah* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [PreserveSig]
    internal static extern unsafe void zi(bu._Bxty* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [PreserveSig]
    internal static extern unsafe ah* zj(ah* p0, sbyte* p1);

    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe sbyte* zk(ah* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "WaitForSingleObject", SetLastError = true)]
    internal static extern unsafe uint WaitForSingleObject(void* p0, uint p1);

    [DllImport("USER32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetWindowPos", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int SetWindowPos(HWND__* p0, HWND__* p1, int p2, int p3, int p4, int p5, uint p6);

    [DllImport("USER32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetWindowThreadProcessId", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetWindowThreadProcessId(HWND__* p0, uint* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "LoadLibraryW", SetLastError = true)]
    internal static extern unsafe HINSTANCE__* LoadLibraryW(char* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "FreeLibrary", SetLastError = true)]
    internal static extern unsafe int FreeLibrary(HINSTANCE__* p0);

    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe exception* zl(exception* p0, exception* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    internal static extern unsafe void zm(exception* p0);

    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void zn(exception_ptr* p0);

    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe exception_ptr* zo(exception_ptr* p0, exception_ptr* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    internal static extern unsafe ah* zj(ah* p0, ah* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    internal static extern unsafe void zp(ag* p0, ah* p1);

    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void zq(ag* p0);

    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ag* zr(ag* p0);

    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe benchmark_result** zs(it* p0, ulong p1);

    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong zt(it* p0);

    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void zu(it* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void zv(it* p0, benchmark_result** p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void zw(it* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [PreserveSig]
    internal static extern unsafe it* zx(it* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint* zy(ir* p0, ulong p1);

    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ulong zz(ir* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    internal static extern unsafe void aaa(ir* p0, uint* p1);

    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void aab(ir* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    internal static extern unsafe ir* aac(ir* p0, ir* p1);

    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ir* aac(ir* p0);

    [DllImport("SHELL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ShellExecuteA", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__* ShellExecuteA(HWND__* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4, int p5);

    [DllImport("USER32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "EnumDisplaySettingsW", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int EnumDisplaySettingsW(char* p0, uint p1, _devicemodeW* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("SHELL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "SHGetSpecialFolderPathW", SetLastError = true)]
    internal static extern unsafe int SHGetSpecialFolderPathW(HWND__* p0, char* p1, int p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ah* zj(ah* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    internal static extern unsafe ah* aaf(ah* p0, ah* p1);

    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* @new(ulong p0);

    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void delete(void* p0, ulong p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("USER32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "MessageBoxA", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int MessageBoxA(HWND__* p0, sbyte* p1, sbyte* p2, uint p3);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ReleaseMutex", SetLastError = true)]
    internal static extern unsafe int ReleaseMutex(void* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetLastError", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern uint GetLastError();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CreateMutexW", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* CreateMutexW(_SECURITY_ATTRIBUTES* p0, int p1, char* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__FrameUnwindFilter", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_cexit", SetLastError = true)]
    internal static extern void _cexit();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "abort", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void __security_init_cookie();

    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void _Init_thread_wait(uint p0);

    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void _Init_thread_notify();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [PreserveSig]
    internal static extern void _Init_thread_unlock();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [PreserveSig]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_lock();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "TerminateProcess", SetLastError = true)]
    internal static extern unsafe int TerminateProcess(void* p0, uint p1);

    [DllImport("d3d12.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D12CreateDevice", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int D3D12CreateDevice(void* p0, int p1, Guid* p2, void** p3);

    [DllImport("d3d11.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D11CreateDevice", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int D3D11CreateDevice(void* p0, int p1, void* p2, uint p3, int* p4, uint p5, uint p6, ID3D11Device** p7, int* p8, ID3D11DeviceContext** p9);

    /// <summary>
    /// Windows Forms needs a single-threaded apartment for controls that use COM, such as the
    /// clipboard and common dialogs.
    /// </summary>
    [STAThread]
    internal static void Main()
    {
        // Blocks until the benchmark window closes; the process ends when Main returns.
        Application.Run(new uBenchmark.benchmark_window());
    }

    /// <summary>
    /// Any answer from WaitForSingleObject other than uint.MaxValue (WAIT_FAILED) counts as
    /// success, so a timeout gives 1 just as a signalled handle does; both arguments are passed by
    /// pointer and only read.
    /// </summary>
    internal static unsafe int is_proc_wait_success(void** h, uint* time_to_wait)
    {
        int result;
        if (WaitForSingleObject(*h, *time_to_wait) != uint.MaxValue)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    // Waits in slices of time_to_wait ms until the game's process has ended (a wait of 0 ms then
    // answers 0); a stop request ends the game. A failed wait gives up.
    internal static unsafe void wait_for_process(_PROCESS_INFORMATION* proc_info, bool* is_stopped)
    {
        // A 100 ms slice means a stop request is noticed within about one slice.
        uint time_to_wait = 100;
        // Both checks must hold to keep looping: the timed wait must not fail, and the zero-wait
        // poll must not return 0 (signalled). Example: game still running, the 100 ms wait times
        // out, the poll times out too, and the loop goes round again.
        while (is_proc_wait_success(&proc_info->hProcess, &time_to_wait) != 0 && WaitForSingleObject(proc_info->hProcess, 0) != 0)
        {
            // The flag is read again in each slice, and after TerminateProcess the loop keeps
            // waiting until the handle is signalled, so the method returns only once the process
            // has exited or a wait fails.
            if (*is_stopped)
            {
                TerminateProcess(proc_info->hProcess, 1);
            }
        }
    }

    /// <summary>
    /// vk, vl and vm each cast their buffer to bu._Bxty* and pass it to the same zi routine, so all
    /// three buffer types are handed over as one layout at the same address.
    /// </summary>
    internal static unsafe void vk(bu* buffer)
    {
        zi((bu._Bxty*)buffer);
    }

    internal static unsafe void vl(bv* buffer)
    {
        zi((bu._Bxty*)buffer);
    }

    internal static unsafe void vm(bq* buffer)
    {
        zi((bu._Bxty*)buffer);
    }

    /// <summary>
    /// Returns whatever check_d3d_api stored; a negative error code from a failed probe comes back
    /// as a large unsigned value, while 2 and 3 pass through unchanged.
    /// </summary>
    internal static unsafe uint get_d3d_api(d3d_api_checker* dac)
    {
        return (uint)dac->_api;
    }

    /// <summary>
    /// Destroying a stub only releases the interfaces it holds; the stub's own memory is not freed
    /// here.
    /// </summary>
    internal static unsafe void destroy_stub_DX11(stub_DX11* stub)
    {
        release_stub_DX11(stub);
    }

    internal static unsafe void destroy_stub_DirectX12(stub_DirectX12* stub)
    {
        release_stub_DirectX12(stub);
    }

    // DirectX 12 check: 0 when Direct3D 12 makes a device (feature level 11_0) on the default
    // adapter, else its error code.
    internal static unsafe int check_directx12()
    {
        stub_DirectX12 stub = default;
        Guid iid = new Guid("189819f1-1db6-4b57-be54-1821339b85f7"); // IID_ID3D12Device
        ID3D12Device* device = null;
        // out_ptr only reinterprets &device as void**, so the typed local receives the created
        // interface.
        int status = D3D12CreateDevice(null, 0xb000, &iid, out_ptr(&device));
        // attach stores the pointer without AddRef, so the stub owns the one reference and
        // destroy_stub_DirectX12 drops it; if creation failed, device stays null and the release
        // is skipped.
        attach(&stub._device, device);
        destroy_stub_DirectX12(&stub);
        // Negative values are failure HRESULTs and are passed on; every non-negative status,
        // success codes included, becomes 0.
        return status < 0 ? status : 0;
    }

    // DirectX 11 check: 0 when Direct3D 11 makes a hardware device on the default adapter, else its
    // error code.
    internal static unsafe int check_directx11()
    {
        stub_DX11 stub = default;
        ID3D11Device* device = null;
        ID3D11DeviceContext* context = null;
        // A null adapter and no feature-level array let the runtime pick the default adapter and
        // its default list of levels; the level reached is not asked for.
        int status = D3D11CreateDevice(null, 1, null, 0, null, 0, 7, &device, null, &context);
        attach(&stub._device, device);
        attach(&stub._context, context);
        destroy_stub_DX11(&stub);
        return status < 0 ? status : 0;
    }

    internal static unsafe void release_stub_DirectX12(stub_DirectX12* stub)
    {
        com_release((void**)&stub->_device);
    }

    internal static unsafe void release_stub_DX11(stub_DX11* stub)
    {
        // The context is released before the device that created it.
        com_release((void**)&stub->_context);
        com_release((void**)&stub->_device);
    }

    // Releases the COM interface a holder keeps (IUnknown::Release, slot 2 of its vtable) and
    // empties the holder.
    private static unsafe void com_release(void** holder)
    {
        // A null holder, left by a failed create, is skipped, and clearing it after Release makes
        // a second call do nothing.
        if (*holder != null)
        {
            ((delegate* unmanaged[Stdcall]<void*, uint>)(*(void***)*holder)[2])(*holder);
            *holder = null;
        }
    }

    /// <summary>
    /// Stores the result in dac and returns the same pointer: 3 when the DirectX 12 probe succeeds,
    /// 2 when only DirectX 11 succeeds, otherwise the DirectX 11 error code. The starting 4 and the
    /// DirectX 12 error code stored on the way are always overwritten before return.
    /// </summary>
    internal static unsafe d3d_api_checker* check_d3d_api(d3d_api_checker* dac)
    {
        dac->_api = 4;
        int status = check_directx12();
        if (status != 0)
        {
            // Example: DirectX 12 fails with a negative code and DirectX 11 succeeds, so _api ends
            // as 2; if DirectX 11 fails too, _api ends as its negative code.
            dac->_api = status;
            status = check_directx11();
            int value;
            if (status == 0)
            {
                value = 2;
            }
            else
            {
                value = status;
            }
            dac->_api = value;
        }
        else
        {
            dac->_api = 3;
        }
        return dac;
    }

    /// <summary>
    /// Each attach overload writes the raw interface pointer into the first 8 bytes of the holder,
    /// with no AddRef and no release of what was there, and returns the holder for chaining; a
    /// later com_release on that holder drops the reference.
    /// </summary>
    internal static unsafe ID3D12Device_ptr* attach(ID3D12Device_ptr* dpc, ID3D12Device* device)
    {
        *(long*)dpc = (long)device;
        return dpc;
    }

    internal static unsafe IDXGIAdapter1_ptr* attach(IDXGIAdapter1_ptr* dmc, IDXGIAdapter1* adapter)
    {
        *(long*)dmc = (long)adapter;
        return dmc;
    }

    internal static unsafe IDXGIFactory4_ptr* attach(IDXGIFactory4_ptr* dfc, IDXGIFactory4* factory)
    {
        *(long*)dfc = (long)factory;
        return dfc;
    }

    internal static unsafe ID3D11DeviceContext_ptr* attach(ID3D11DeviceContext_ptr* dc, ID3D11DeviceContext* device_ctx)
    {
        *(long*)dc = (long)device_ctx;
        return dc;
    }

    internal static unsafe ID3D11Device_ptr* attach(ID3D11Device_ptr* dmc, ID3D11Device* device)
    {
        *(long*)dmc = (long)device;
        return dmc;
    }

    internal static unsafe IDXGIAdapter_ptr* attach(IDXGIAdapter_ptr* da, IDXGIAdapter* adapter)
    {
        *(long*)da = (long)adapter;
        return da;
    }

    internal static unsafe IDXGIFactory_ptr* attach(IDXGIFactory_ptr* df, IDXGIFactory* factory)
    {
        *(long*)df = (long)factory;
        return df;
    }

    /// <summary>
    /// Pure casts: the address of a typed interface pointer is handed to APIs whose out parameter
    /// is void**, and no memory is touched.
    /// </summary>
    internal static unsafe void** out_ptr(IDXGIFactory4** pp)
    {
        return (void**)pp;
    }

    internal static unsafe void** out_ptr(ID3D12Device** pp)
    {
        return (void**)pp;
    }

    /// <summary>
    /// A null pointer gives an empty string; otherwise bytes are read up to the first zero byte and
    /// decoded by the String(sbyte*) constructor.
    /// </summary>
    internal static unsafe string to_string(sbyte* @string)
    {
        string result;
        if (@string == null)
        {
            result = string.Empty;
        }
        else
        {
            result = new string(@string);
        }
        return result;
    }

    /// <summary>
    /// Linear search on _res_val that returns the first matching index, or 0 when the combo box is
    /// null or empty or nothing matches, so a missing value selects the first entry. Example: items
    /// 10, 20, 30 with pb 20 give 1, with pb 25 give 0. Every item is cast to params_base.
    /// </summary>
    internal static int GetTargetListIndex(ComboBox cb, uBenchmark.params_base pb)
    {
        if (cb != null && cb.Items != null && cb.Items.Count > 0)
        {
            int index = 0;
            int count = cb.Items.Count;
            if (0 < count)
            {
                while (((uBenchmark.params_base)cb.Items[index])._res_val != pb._res_val)
                {
                    index++;
                    if (index >= count)
                    {
                        return 0;
                    }
                }
                return index;
            }
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// Compares pixel counts, not widths and heights, and expects items in rising _res_val order:
    /// returns the first index whose value equals width*height or is the first to exceed it. If
    /// every value is smaller it returns the last index, and an empty list gives 0.
    /// </summary>
    internal static int GetIndexOfNearestResolution(ComboBox cb, int width, int height)
    {
        int index = 0;
        int result = 0;
        int count = cb.Items.Count;
        if (0 < count)
        {
            // Example: items 921600, 2073600 and 3686400 with a 1600x900 request (1440000) pass
            // index 0 and stop at index 1, the first larger value.
            int area = width * height;
            do
            {
                int itemValue = (int)((uBenchmark.params_resolution)cb.Items[index])._res_val;
                result = index;
                if (area == itemValue)
                {
                    break;
                }
                if (itemValue > area)
                {
                    return result;
                }
                index++;
            }
            while (index < count);
        }
        return result;
    }

    /// <summary>
    /// time is in microseconds, so this is frames divided by seconds. Example: 600 frames over
    /// 10,000,000 µs gives 600 / 10 = 60. A time of 0 gives infinity, or NaN when frames is also 0,
    /// not an exception, since the division is in floating point.
    /// </summary>
    internal static float fps_float(uint frames, uint time)
    {
        return (float)((float)frames / ((float)time / 1000000.0));
    }

    internal static unsafe void save_bench_results(uint runs, benchmarks_results* all_res, benchmark_params* parameters, sbyte* folder_path)
    {
        // The 0 and runs arguments go straight into the bench_params constructor; its _name is
        // then appended to the path.
        uBenchmark.bench_params bench_params = new uBenchmark.bench_params(parameters, 0u, runs);
        string str;
        if (folder_path == null)
        {
            str = string.Empty;
        }
        else
        {
            str = new string(folder_path);
        }
        // The output name is the folder text, an underscore and the benchmark name, e.g. folder
        // "out" and name "demo" give "out_demo"; with a null folder it starts with the underscore.
        uBenchmark.benchmark_window.SaveAllRes(bench_params, all_res, str + "_" + bench_params._name);
    }

    internal static string create_svg_line(float start_x, float start_y, float end_x, float end_y)
    {
        // A fixed en-US culture keeps '.' as the decimal separator whatever the user's locale,
        // since SVG path data accepts only that form.
        CultureInfo cultureInfo = new CultureInfo("en-US");
        // Produces one move-then-line segment, e.g. (0, 1.5, 10, 2) gives "M 0 1.5 L 10 2 "; the
        // trailing space lets segments be joined directly.
        return "M " + Convert.ToString(start_x, cultureInfo) + " " + Convert.ToString(start_y, cultureInfo) + " L " + Convert.ToString(end_x, cultureInfo) + " " + Convert.ToString(end_y, cultureInfo) + " ";
    }

    /// <summary>
    /// Worker-thread entry that takes a uBenchmark.thread_helper as object. _is_finished is set to
    /// 1 only after wait_for_process returns normally; an exception is written to debug output and
    /// leaves the flag as it was, so the thread ends without reporting completion.
    /// </summary>
    internal static unsafe void thread_wait_for_exe(object obj)
    {
        try
        {
            wait_for_process(((uBenchmark.thread_helper)obj)._proc_info, ((uBenchmark.thread_helper)obj)._is_stopped);
            ((uBenchmark.thread_helper)obj)._is_finished = 1;
        }
        catch (Exception ex)
        {
            Debug.WriteLine(ex);
        }
    }

    /// <summary>
    /// Returns the same pointer it was given so the call can be chained.
    /// </summary>
    internal static unsafe benchmarks_results* construct_benchmarks_results(benchmarks_results* results)
    {
        zx((it*)results);
        return results;
    }

    internal static unsafe void destroy_benchmarks_results(benchmarks_results* benchmarks_results)
    {
        zw((it*)benchmarks_results);
    }

    /// <summary>
    /// Copies files from src_n into dest_n, overwriting existing ones, and recurses when
    /// copy_sub_drs is set. A null or empty target_file copies every file; otherwise only the file
    /// whose full path equals target_file is copied, and the file loop stops at that match. The
    /// destination folder is created even when no file ends up copied.
    /// </summary>
    internal static void dir_cp(string src_n, string dest_n, string target_file, bool copy_sub_drs)
    {
        DirectoryInfo sourceDir = new DirectoryInfo(src_n);
        if (!sourceDir.Exists)
        {
            // A missing source throws before anything is created at the destination.
            throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + src_n);
        }
        // The subdirectory list is read before any copying, so the recursion works from this
        // snapshot.
        DirectoryInfo[] directories = sourceDir.GetDirectories();
        if (!Directory.Exists(dest_n))
        {
            Directory.CreateDirectory(dest_n);
        }
        FileInfo[] files = sourceDir.GetFiles();
        bool copyAll = string.IsNullOrEmpty(target_file);
        int fileIndex = 0;
        if (0 < files.Length)
        {
            do
            {
                FileInfo fileInfo = files[fileIndex];
                if (!copyAll)
                {
                    if (target_file == fileInfo.FullName)
                    {
                        fileInfo.CopyTo(Path.Combine(dest_n, fileInfo.Name), true);
                        break;
                    }
                }
                else
                {
                    fileInfo.CopyTo(Path.Combine(dest_n, fileInfo.Name), true);
                }
                fileIndex++;
            }
            while (fileIndex < files.Length);
        }
        if (copy_sub_drs)
        {
            int dirIndex = 0;
            if (0 < directories.Length)
            {
                do
                {
                    DirectoryInfo subDir = directories[dirIndex];
                    // target_file is passed down unchanged; because it is compared with full
                    // paths, in a subfolder it matches only a file inside that subfolder.
                    dir_cp(subDir.FullName, Path.Combine(dest_n, subDir.Name), target_file, copy_sub_drs);
                    dirIndex++;
                }
                while (dirIndex < directories.Length);
            }
        }
    }

    /// <summary>
    /// Calls zh on str, then frees its 32-byte block through delete only when bit 0 of flags is
    /// set: flags 1 frees it, flags 0 does not. The same pointer is returned in both cases, so
    /// after freeing it must not be dereferenced.
    /// </summary>
    internal static unsafe void* xa(ah* str, uint flags)
    {
        zh(str);
        if ((flags & 1U) != 0U)
        {
            delete(str, 32UL);
        }
        return str;
    }

    /// <summary>
    /// Always throws; the exception carries both the first failure and the one that happened while
    /// handling it.
    /// </summary>
    internal static void xb(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Both xc overloads always throw ModuleLoadException; the second keeps the cause as the inner
    /// exception.
    /// </summary>
    internal static void xc(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void xc(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds handler to ModuleUninitializer's list; xz uses this to register ye.
    /// </summary>
    internal static void xd(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// __scrt_native_dllmain_reason values 0 and 1 give false, and any larger value gives true.
    /// </summary>
    internal static bool __scrt_is_safe_for_managed_code()
    {
        return __scrt_native_dllmain_reason > 1U;
    }

    /// <summary>
    /// Returns 0 for any cookie.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe int xh(void* cookie)
    {
        GC.KeepAlive((object)int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when xi() holds and rz is false, or when xj() holds, sf is false and native start-up is
    /// still in the uninitialized state.
    /// </summary>
    [SecuritySafeCritical]
    internal static bool xk()
    {
        return (xi() && !rz) || (xj() && !sf && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
    }

    internal static bool xl()
    {
        return rx;
    }

    /// <summary>
    /// xn through xt each put one shared field back to its start value: the counters to 0, sd to
    /// false and the Progress fields to NotStarted.
    /// </summary>
    internal static void xn()
    {
        sb = 0;
    }

    internal static void xo()
    {
        rs = 0;
    }

    internal static void xp()
    {
        sd = false;
    }

    internal static void xq()
    {
        se = Progress.NotStarted;
    }

    internal static void xr()
    {
        ru = Progress.NotStarted;
    }

    internal static void xs()
    {
        sg = Progress.NotStarted;
    }

    internal static void xt()
    {
        rw = Progress.NotStarted;
    }

    /// <summary>
    /// Writes this stage's failure text into support, replacing whatever yj would have read before,
    /// and then calls xm.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe void xv(LanguageSupport* support)
    {
        yk((kt*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        xm();
    }

    /// <summary>
    /// Sets the failure text for this stage, then registers ye as an unload handler through xd.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void xz(LanguageSupport* support)
    {
        yk((kt*)support, "The C++ module failed to load during registration for the unload events.\n");
        xd(ye);
    }

    /// <summary>
    /// Runs _app_exit_callback; ye and yf call it before yd.
    /// </summary>
    [SecurityCritical]
    internal static void yb()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Shutdown path: runs _exit_callback and clears rz and sf. _cexit runs only when sc is set,
    /// after which the start-up state returns to uninitialized and sc is cleared, so a second call
    /// does not run _cexit again. Always returns 0.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int yc(void* cookie)
    {
        _exit_callback();
        rz = false;
        if (sc)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            sc = false;
        }
        sf = false;
        return 0;
    }

    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void ye(object sender, EventArgs e)
    {
        // sb must be nonzero, and the Exchange on rs lets only the first caller through, even if
        // the handler fires on several threads or more than once.
        if (sb != 0 && Interlocked.Exchange(ref rs, 1) == 0)
        {
            // The decrement happens before yb, but yd runs after yb and only for the caller that
            // brought sa to 0.
            bool isLast = Interlocked.Decrement(ref sa) == 0;
            yb();
            if (isLast)
            {
                yd();
            }
        }
    }

    /// <summary>
    /// Undoes the increment yi made when loading fails; if that cleanup throws, xb throws a
    /// combined exception holding both the load failure and the cleanup failure.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void yf(LanguageSupport* support, Exception innerException)
    {
        try
        {
            bool isLast = Interlocked.Decrement(ref sa) == 0;
            yb();
            if (isLast)
            {
                yd();
            }
        }
        catch (Exception ex)
        {
            xb(innerException, ex);
        }
    }

    /// <summary>
    /// yg allocates the handle slot in support through ym, and yh frees it through yl; yg must run
    /// before yk or yj use the slot, and yh comes last.
    /// </summary>
    [SecurityCritical]
    internal static unsafe LanguageSupport* yg(LanguageSupport* support)
    {
        ym((kt*)support);
        return support;
    }

    [SecurityCritical]
    internal static unsafe void yh(LanguageSupport* support)
    {
        yl((kt*)support);
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static unsafe void yi(LanguageSupport* support)
    {
        bool entered = false;
        // The increment and entered = true sit in a finally block inside a constrained region, so
        // an asynchronous abort cannot fall between them and sa stays in step with entered.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            yk((kt*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref sa);
                entered = true;
            }
            ya(support);
        }
        catch (Exception ex)
        {
            // sa is rolled back only if it was actually incremented; xc then throws with the text
            // last stored in support as the message and ex as the inner exception.
            if (entered)
            {
                yf(support, ex);
            }
            xc(yj((kt*)support), ex);
        }
    }

    /// <summary>
    /// kt keeps a GCHandle as a 64-bit value in its first 8 bytes, and yj reads the string that
    /// handle points to. ym must have allocated the handle first, because converting a zero value
    /// to a GCHandle throws.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe string yj(kt* thisField)
    {
        IntPtr handlePtr = new IntPtr(*(long*)thisField);
        GCHandle handle = (GCHandle)handlePtr;
        return (string)handle.Target;
    }

    /// <summary>
    /// Replaces the handle's target with value and returns thisField for chaining; the handle
    /// itself stays the same.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe kt* yk(kt* thisField, string value)
    {
        IntPtr handlePtr = new IntPtr(*(long*)thisField);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = value;
        return thisField;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, so the slot cannot be used again until ym allocates a
    /// new one.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void yl(kt* thisField)
    {
        IntPtr handlePtr = new IntPtr(*(long*)thisField);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Free();
        *(long*)thisField = 0L;
    }

    /// <summary>
    /// Allocates a normal handle with no target and stores its integer value in the slot; yk fills
    /// in the target later.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe kt* ym(kt* thisField)
    {
        IntPtr handlePtr = (IntPtr)GCHandle.Alloc(null);
        *(long*)thisField = (long)handlePtr.ToPointer();
        return thisField;
    }

    /// <summary>
    /// Null when ue is unset; otherwise the GCHandle rebuilt from ue, returned boxed.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType yn()
    {
        if (ue != null)
        {
            IntPtr handlePtr = new IntPtr(ue);
            return (ValueType)GCHandle.FromIntPtr(handlePtr);
        }
        return null;
    }

    /// <summary>
    /// Clears ue first, then passes value on to yp.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void yo(object value)
    {
        ue = null;
        yp(value);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static bool ys()
    {
        return yq() != null;
    }

    /// <summary>
    /// When ys reports nothing in place, creates a new object through yo and starts uf at 0; every
    /// call then adds one, so each yt needs a matching yu.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void yt()
    {
        if (!ys())
        {
            yo(new object());
            uf = 0;
        }
        uf++;
    }

    /// <summary>
    /// Counts down, and the call that reaches 0 runs yr.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void yu()
    {
        uf--;
        if (uf == 0)
        {
            yr();
        }
    }

    /// <summary>
    /// yv and yw enter and exit the monitor of the object yq returns; as with any Monitor, each yv
    /// needs a matching yw on the same thread.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void yv()
    {
        Monitor.Enter(yq());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void yw()
    {
        Monitor.Exit(yq());
    }

    /// <summary>
    /// yx and yy lock or unlock only when ys is true and report whether they did, so a caller can
    /// unlock only after a lock that actually happened.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static bool yx()
    {
        bool result = false;
        if (ys())
        {
            yv();
            result = true;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static bool yy()
    {
        bool result = false;
        if (ys())
        {
            yw();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Adds one to uf through yt and then reports ys; za takes the count back through yu.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static bool yz()
    {
        yt();
        return ys();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void za()
    {
        yu();
    }

    /// <summary>
    /// When yz reports true, allocates a 256-byte unmanaged block and stores its encoded address in
    /// both uc and ug as begin and end, so the list starts empty. It then sets ud to 32 entries of
    /// 8 bytes and returns 1; otherwise nothing is allocated and 0 is returned.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_m()
    {
        bool flag = true;
        int result = 0;
        if (yz() == flag)
        {
            // AllocHGlobal throws OutOfMemoryException on failure rather than returning zero.
            IntPtr buffer = Marshal.AllocHGlobal(256);
            uc = (delegate*<void>*)EncodePointer(buffer.ToPointer());
            ug = uc;
            ud = 32UL;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same set-up for the app-domain list, except that it returns 1 even when yz is false and
    /// nothing was allocated.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool flag = true;
        if (yz() == flag)
        {
            IntPtr buffer = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(buffer.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32UL;
        }
        return 1;
    }

    /// <summary>
    /// Handle of the module that defines ThisModule; zc resolves tokens against it.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle zb()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The numeric value of methodToken is read as a metadata token and resolved in this module to
    /// a method handle, and that method's native entry address is returned as a callable pointer.
    /// An invalid token makes ResolveMethodHandle throw.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> zc(delegate*<void*> methodToken)
    {
        IntPtr functionPointer = zb().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
