/*
 * DeskbandUtilitiesShell's ErrorHandler throws these two exceptions, using their parameterless
 * constructors, when a native call returns the not-initialised or not-visible code.
 */
using System;

namespace Fendavel.DeskbandUtilities;

public class DeskbandUtilsNotInitException:ApplicationException {
    public DeskbandUtilsNotInitException():base() {}
    public DeskbandUtilsNotInitException(string message):base(message) {}
    public DeskbandUtilsNotInitException(string message, Exception innerException):base(message, innerException) {}
}

/// <summary>
/// Raised for MDU_DESKBAND_NOT_VISIBLE, which has code 2.
/// </summary>
public class DeskbandNotVisibleException : ApplicationException {
    public DeskbandNotVisibleException():base()  {}
    public DeskbandNotVisibleException(string message):base(message) {}
    public DeskbandNotVisibleException(string message, Exception innerException):base(message, innerException) {}
}
