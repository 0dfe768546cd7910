/// <summary>
/// Validation helpers for registration input: three regular-expression patterns that are passed to
/// MatchRegex, plus separate checks for spaces and for minimum length. Each helper returns false
/// for null or empty input instead of throwing.
/// </summary>
public class FormatMatch
{
	/// <summary>
	/// 用户注册匹配表达式.
	/// </summary>
	public static readonly string MailFormat = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";

	/// <summary>
	/// 用户名匹配表达式（仅支持字母开头，字母和数字、下划线组合，长度6到15之间）
	/// </summary>
	public static readonly string UserNameFormat = "(?i)^[a-z][\\w]{5,14}$";

	/// <summary>
	/// 密码匹配表达式（仅支持英文、下划线、@、井号,长度不能少于8）
	/// </summary>
	public static readonly string PassWordFormat = "^(?!^\\d+$)(?!^[a-zA-Z]+$)(?!^[_#@]+$)[a-zA-Z0-9_#@]{8,}$";

	/// <summary>
	/// 匹配符合正则表达式的字符串.
	/// </summary>
	public static bool MatchRegex(string format, string matchStr)
	{
		bool result;
		if (!string.IsNullOrEmpty (matchStr)) {
			// A new Regex is built on every call, and a malformed pattern throws here. Example:
			// "abc12345" passes PassWordFormat, while "12345678" fails its all-digit lookahead.
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex (format);
			result = regex.IsMatch (matchStr);
		} else {
			result = false;
		}
		return result;
	}

	/// <summary>
	/// 是否含有空格.
	/// </summary>
	public static bool MatchNoSpace(string matchStr)
	{
		bool result;
		if (!string.IsNullOrEmpty (matchStr)) {
			// True means a space was found. Only the plain space character counts, not tabs or
			// other whitespace.
			if (matchStr.Contains (" ")) {
				result = true;
			} else {
				result = false;
			}
		} else {
			result = false;
		}
		return result;
	}

	/// <summary>
	/// 匹配指定大于字符串长度，可以循环匹配用户名或密码.
	/// </summary>
	public static bool MatchLength (int length, string matchStr)
	{
		bool result;
		// A zero or negative length yields false even for a non-empty string.
		if (!string.IsNullOrEmpty (matchStr) && length > 0) {
			if (matchStr.Length >= length) {
				result = true;
			} else {
				result = false;
			}
		} else {
			result = false;
		}
		return result;
	}
}
