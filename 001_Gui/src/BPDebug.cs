/*
 * Gates Unity's Debug logging by one shared static level. Each property compares m_debugLevel with
 * its own threshold and returns either the matching Debug method or a stub that discards the
 * message. Callers invoke the returned delegate directly, so the level is checked on every call.
 * The message argument is still evaluated even when it is dropped.
 */
using UnityEngine;

public class BPDebug {
	
	/// <summary>
	/// Order matters: the properties test m_debugLevel &gt;= threshold, so each later member also
	/// enables every earlier one, and None turns all output off.
	/// </summary>
	public enum Level {
		None = 0,
		Error,
		Warning,
		Info,
		Spam
	}
	
	private BPDebug() {
		
	}
	
	/// <summary>
	/// Starts at Info, so Spam output stays off until OutputLevel is raised.
	/// </summary>
	private static Level m_debugLevel = Level.Info;
	
	public static Level OutputLevel {
		get {
			
			return m_debugLevel;
		}
		set {
			m_debugLevel = value;
		}
	}
	
	public bool isDebugBuild {
		get {
			return Debug.isDebugBuild;
		}
	}
	
	private static void LogNull(object msg) { }
	private static void LogNullContext(object msg, UnityEngine.Object obj) { }	
	
	public static LogDelegate Log {
		get {
			if (m_debugLevel >= Level.Info) {
				return Debug.Log;
			} else {
				return LogNull;
			}
		}
	}	
	
	public static LogDelegate LogSpam {
		get {
			if (m_debugLevel >= Level.Spam) {
				return Debug.Log;
			} else {
				return LogNull;
			}
		}
	}		
	
	public static LogDelegate LogWarning {
		get {
			if (m_debugLevel >= Level.Warning) {
				return Debug.LogWarning;
			} else {
				return LogNull;
			}
		}		
	}
	
	public static LogDelegate LogError {
		get {
			if (m_debugLevel >= Level.Error) {
				return Debug.LogError;
			} else {
				return LogNull;
			}
		}		
	}	
	
	public static LogDelegateContext LogContext {
		get {
			if (m_debugLevel >= Level.Info) {
				return Debug.Log;
			} else {
				return LogNullContext;
			}			
		}		
	}
	
	public static LogDelegateContext LogSpamContext {
		get {
			if (m_debugLevel >= Level.Spam) {
				return Debug.Log;
			} else {
				return LogNullContext;
			}			
		}		
	}
	
	public static LogDelegateContext LogWarningContext {
		get {
			if (m_debugLevel >= Level.Warning) {
				return Debug.LogWarning;
			} else {
				return LogNullContext;
			}			
		}		
	}	
	
	public static LogDelegateContext LogErrorContext {
		get {
			if (m_debugLevel >= Level.Error) {
				return Debug.LogError;
			} else {
				return LogNullContext;
			}			
		}		
	}		
}
