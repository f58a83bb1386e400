/// <summary>
/// Callback delegate that takes an int and a raw signed-byte pointer; declared unsafe because of
/// the pointer.
/// </summary>
internal unsafe delegate void MDWrapperCallbackDelegate(int p0, sbyte* p1);
