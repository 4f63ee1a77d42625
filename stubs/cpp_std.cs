// Stand-in for the C++ standard library shapes (strings, vectors, exceptions) that Module1's
// extern declarations name only as pointer types. Nothing reads them.
namespace c {
	internal struct ag {
	}

	internal struct ah {
	}

	internal struct bu {
		internal struct _Bxty {
		}
	}

	internal struct bv {
	}

	internal struct bq {
	}

	internal struct it {
	}

	internal struct ir {
	}
}

namespace std {
	internal struct exception {
	}

	internal struct exception_ptr {
	}
}
