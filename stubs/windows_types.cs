// Stand-in for the Windows SDK and DirectX types that Module1 names. The structs that a called
// Windows function fills or reads (_PROCESS_INFORMATION, _STARTUPINFOA, _devicemodeW) have that
// function's real layout; the others are opaque. Each *_ptr holds one COM interface pointer, as
// Module1.attach stores it.
internal struct HWND__ {
}

internal struct HINSTANCE__ {
}

internal struct _SECURITY_ATTRIBUTES {
}

internal struct tagPROCESSENTRY32W {
}

internal unsafe struct _PROCESS_INFORMATION {
	internal void* hProcess;
	internal void* hThread;
	internal uint dwProcessId;
	internal uint dwThreadId;
}

internal unsafe struct _STARTUPINFOA {
	internal uint cb;
	internal sbyte* lpReserved;
	internal sbyte* lpDesktop;
	internal sbyte* lpTitle;
	internal uint dwX;
	internal uint dwY;
	internal uint dwXSize;
	internal uint dwYSize;
	internal uint dwXCountChars;
	internal uint dwYCountChars;
	internal uint dwFillAttribute;
	internal uint dwFlags;
	internal ushort wShowWindow;
	internal ushort cbReserved2;
	internal byte* lpReserved2;
	internal void* hStdInput;
	internal void* hStdOutput;
	internal void* hStdError;
}

/// <summary>
/// Only the display branch of DEVMODEW's unions is spelt out here: the position, orientation and
/// fixed-output fields sit in the bytes that the real union shares with its printer fields.
/// </summary>
internal unsafe struct _devicemodeW {
	internal fixed char dmDeviceName[32];
	internal ushort dmSpecVersion;
	internal ushort dmDriverVersion;
	internal ushort dmSize;
	internal ushort dmDriverExtra;
	internal uint dmFields;
	internal int dmPositionX;
	internal int dmPositionY;
	internal uint dmDisplayOrientation;
	internal uint dmDisplayFixedOutput;
	internal short dmColor;
	internal short dmDuplex;
	internal short dmYResolution;
	internal short dmTTOption;
	internal short dmCollate;
	internal fixed char dmFormName[32];
	internal ushort dmLogPixels;
	internal uint dmBitsPerPel;
	internal uint dmPelsWidth;
	internal uint dmPelsHeight;
	internal uint dmDisplayFlags;
	internal uint dmDisplayFrequency;
	internal uint dmICMMethod;
	internal uint dmICMIntent;
	internal uint dmMediaType;
	internal uint dmDitherType;
	internal uint dmReserved1;
	internal uint dmReserved2;
	internal uint dmPanningWidth;
	internal uint dmPanningHeight;
}

internal struct ID3D12Device {
}

internal struct ID3D11Device {
}

internal struct ID3D11DeviceContext {
}

internal struct IDXGIFactory {
}

internal struct IDXGIFactory4 {
}

internal struct IDXGIAdapter {
}

internal struct IDXGIAdapter1 {
}

internal unsafe struct IDXGIFactory_ptr {
	internal IDXGIFactory* _ptr;
}

internal unsafe struct IDXGIAdapter_ptr {
	internal IDXGIAdapter* _ptr;
}

internal unsafe struct IDXGIFactory4_ptr {
	internal IDXGIFactory4* _ptr;
}

internal unsafe struct IDXGIAdapter1_ptr {
	internal IDXGIAdapter1* _ptr;
}

internal unsafe struct ID3D12Device_ptr {
	internal ID3D12Device* _ptr;
}

internal unsafe struct ID3D11DeviceContext_ptr {
	internal ID3D11DeviceContext* _ptr;
}

internal unsafe struct ID3D11Device_ptr {
	internal ID3D11Device* _ptr;
}
