/*
 * Defines the program's own exception type. Every constructor forwards to Exception, and the
 * protected one supports rebuilding the exception from serialized data.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class BPException : Exception {
    public BPException() : base() {
    }

    public BPException(string message) : base(message) {
    }

    protected BPException(SerializationInfo info, StreamingContext context)
        : base(info,context) {
    }

    public BPException(string message, Exception innerException) : base (message, innerException) {
    }
}
