// Namespaces that the first-commit files of valuation, deposits, transactions, application
// details, models and options (jobs 27 to 31) import (using) without calling anything in them.

namespace WelririxLog { }
namespace Welririx.CDR.Address { }
namespace Welririx.CDR.Billing { }
namespace Welririx.Core.Search { }
namespace Welririx.Core.Search.Results { }
