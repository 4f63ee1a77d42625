// Stand-in for the C++/CLI runtime start-up (<CrtImplementationDetails>) and the CRT state that
// Module1's own start-up helpers name (module load and unload, the app domain's exit lists). No job
// of the launcher calls them: each has its plainest form, enough for Module1 to compile and run.
using System;

internal enum Progress {
	NotStarted
}

internal enum __scrt_native_startup_state {
	uninitialized
}

// a gcroot: the GCHandle of a managed object, kept as a number in native memory
internal struct kt {
	internal long _handle;
}

internal struct LanguageSupport {
	internal kt _message;
}

internal unsafe struct _EXCEPTION_POINTERS {
	internal void* ExceptionRecord;
	internal void* ContextRecord;
}

internal class ThisModule {
}

internal class ModuleLoadException : Exception {
	internal ModuleLoadException(string message) : base(message) {
	}

	internal ModuleLoadException(string message, Exception innerException) : base(message, innerException) {
	}
}

internal class ModuleLoadExceptionHandlerException : ModuleLoadException {
	internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message + nestedException, innerException) {
	}
}

internal class ModuleUninitializer {
	internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

	internal void AddHandler(EventHandler handler) {
		AppDomain.CurrentDomain.DomainUnload += handler;
	}
}

internal partial class Module1 {
	internal static bool rx;
	internal static bool rz;
	internal static bool sc;
	internal static bool sf;
	internal static int sa;
	internal static unsafe delegate*<void>* uc;
	internal static unsafe delegate*<void>* ug;
	internal static ulong ud;
	internal static uint __scrt_native_dllmain_reason;
	internal static __scrt_native_startup_state __scrt_current_native_startup_state;
	// the lock object of the app domain's start-up
	private static object lock_object;

	internal static bool xi() {
		return false;
	}

	internal static bool xj() {
		return false;
	}

	internal static void xm() {
	}

	internal static unsafe void ya(LanguageSupport* support) {
	}

	internal static void yd() {
	}

	internal static void yp(object value) {
		lock_object = value;
	}

	internal static object yq() {
		return lock_object;
	}

	internal static void yr() {
		lock_object = null;
	}

	internal static void _app_exit_callback() {
	}

	internal static void _exit_callback() {
	}
}
