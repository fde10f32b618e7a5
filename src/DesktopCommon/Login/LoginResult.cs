/*
 * Outcome of a login attempt, created only through the two factory methods.
 */
namespace Desktop.Common.Login
{
	public class LoginResult
	{
		private LoginResult()
		{
		}

		public string ErrorMessage { get; private set; } = string.Empty;

		public ILoginData LoginData { get; private set; }

		/// <summary>
		/// Success needs a non-empty access token, so Success(null) still reports failure.
		/// </summary>
		public bool IsSuccess => !string.IsNullOrEmpty(this.LoginData?.AccessToken);

		public static LoginResult Error(string errorMsg)
		{
			return new LoginResult()
			{ ErrorMessage = errorMsg };
		}

		public static LoginResult Success(ILoginData loginData)
		{
			return new LoginResult()
			{ LoginData = loginData };
		}
	}
}
