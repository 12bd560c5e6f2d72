/*
 * Tells success-like game-service response statuses from failures by checking whether the code is
 * positive.
 */
namespace GooglePlayGames.BasicApi {
	public class CommonTypesUtil {

		/// <summary>Returns true if a status code is success-like.</summary>
		public static bool StatusIsSuccess(ResponseStatus status) {
			// by convention, success or success-like codes are positive values.
			return status > 0;
		}
	}
}
