using System.Text.RegularExpressions;

/// <summary>
/// Checks the e-mail address that the registration, login and forgot-password forms take.
/// </summary>
public static class RegExpression
{
    const string EmailPattern = @"^[A-Za-z0-9._%+\-]+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}$";

    public static bool isValidEmail(string email)
    {
        return !string.IsNullOrEmpty(email) && Regex.IsMatch(email.Trim(), EmailPattern);
    }
}
