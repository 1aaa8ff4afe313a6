/*
 * Maps a failed request to a numbered follow-up action chosen by two keys on ErrorObject: apiType
 * selects a group of request kinds, and errorType selects the outcome within that group. Most
 * groups share one pattern: 504 gives 2, 400 and 403 (and in many groups 409) give 4 and set
 * appEnd, a short group-specific list gives 3, and anything else gives 1. The fallback group at
 * the end inverts that default, so unlisted codes there give 4. Nested types hold named constants
 * for comparing results and error codes.
 */
using UnityEngine;
using PrideRia;

namespace Scenes.Common
{
    public partial class ErrorManager : MonoBehaviour
    {
        /// <summary>
        /// Returns 1, 2, 3 or 4, and sets e_.appEnd to true exactly when it returns 4. It never
        /// sets appEnd to false, so an ErrorObject passed in again keeps a true it already had. A
        /// null e_ throws on the first read of apiType.
        /// </summary>
        public static int errorAction( ErrorObject e_ )
        {
            // 0 means no decision yet. The assert at the end relies on every branch overwriting
            // it.
            int action = 0;

            // Every apiType from 0 to 81 is listed in some case below. Values outside that range,
            // such as -1 or 82, reach the default label and are treated like 0 and 69.
            switch ( e_.apiType ) {
            case 1:
            case 2:
            case 4:
            case 5:
            case 12:
            case 16:
            case 52:
            case 64:
            case 65:
                // In this group 409 is not among the app-ending codes. For example, apiType 1 with
                // errorType 409 falls to the default and returns 1 without touching appEnd.
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                    e_.appEnd = true;
                    action = 4;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            // Same as the first group, except for three codes that return 3 instead of 1.
            case 3:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                    e_.appEnd = true;
                    action = 4;
                    break;
                // For example, apiType 3 with errorType 452 returns 3, while apiType 1 with 452
                // returns 1.
                case 451: case 452: case 456:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 8:
            case 9:
            case 14:
            case 15:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 37:
            case 38:
            case 39:
            case 49:
            case 50:
            case 53:
            case 54:
            case 55:
            case 56:
            case 57:
            case 58:
            case 60:
            case 63:
            case 66:
            case 67:
            case 72:
            case 73:
            case 74:
            case 75:
            case 76:
            case 77:
            case 78:
                // This is the largest group and has no 3 outcome. 409 joins 400 and 403 in ending
                // the app, so apiType 8 with 409 returns 4 and sets appEnd.
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 6:
            case 7:
            case 10:
            case 11:
            case 61:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                // Only 457 gives 3 here. Other 45x codes, for example 456, return 1.
                case 457:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 13:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                // 459, which lies between these two values, is not listed and returns 1.
                case 458: case 460:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 17:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                // 469 and 470 give 3 here and also for apiType 51. 461 is shared with apiType 62
                // and with the 45/47/70/71 group.
                case 461: case 469: case 470:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 29:
            case 41:
            case 42:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                // 460 also gives 3 for apiType 13.
                case 460:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 30:
            case 32:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                // 462 is shared with the 31-group and with apiType 35, and 465 with apiTypes 43,
                // 59 and 44.
                case 462: case 465: case 466:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 31:
            case 33:
            case 34:
            case 36:
            case 40:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                // Only 462 gives 3 here, so 465 or 466 return 1 even though they give 3 for
                // apiTypes 30 and 32.
                case 462:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 35:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                // This case combines the 3-codes of the 6-group (457) and of the 31-group (462).
                case 457: case 462:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 43:
            case 59:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                // apiType 44 below returns 3 for the same code but, unlike this group, does not
                // end the app on 409.
                case 465:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 44:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                // 409 is absent here, so apiType 44 with 409 returns 1, whereas apiType 43 with
                // 409 returns 4.
                case 400: case 403:
                    e_.appEnd = true;
                    action = 4;
                    break;
                case 465:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 45:
            case 47:
            case 70:
            case 71:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                // apiType 46 below keeps only 459 from this pair, so 461 returns 1 there.
                case 459: case 461:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 46:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                case 459:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 48:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                // 459 gives 3 in the 45-group, for apiType 46 and for apiType 68; 468 gives 3 only
                // here.
                case 459: case 468:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 51:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                case 469:
                case 470:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 62:
                // Only 461 gives 3, so apiType 62 with 469 returns 1, unlike apiType 17.
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                case 461:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 68:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                // Like apiType 44, this case leaves 409 out of the app-ending codes, so 409
                // returns 1.
                case 400: case 403:
                    e_.appEnd = true;
                    action = 4;
                    break;
                case 459:
                    action = 3;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            // Any errorType not listed here, for example 404 or 999, takes the default and
            // returns 1. The listed codes, including 500, all return 1 here, whereas the fallback
            // group returns 3 for 500.
            case 79:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                case 451: case 452: case 456:
                case 461: case 464:
                case 500: case 551: case 471:
                    action = 1;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            case 80:
            case 81:
                // This group has no 504 case, so apiType 80 with 504 returns 1 rather than 2. It
                // has no 3 outcome either.
                switch ( e_.errorType ) {
                case 400: case 403:
                case 409:
                    e_.appEnd = true;
                    action = 4;
                    break;
                default:
                    action = 1;
                    break;
                }
                break;

            // 0 and 69 are listed explicitly, but they behave the same as any apiType outside 0 to
            // 81.
            case 0:
            case 69:
            default:
                switch ( e_.errorType ) {
                case 504:
                    action = 2;
                    break;
                // Unlike the other groups, 400, 403 and 409 return 1 here and leave appEnd
                // unchanged.
                case 400: case 403: case 404: case 999:
                case 409: case 551: case 800:
                case 451: case 452: case 453: case 454: case 455:
                case 3000: case 3001: case 3002: case 3003: case 3004: case 3005:
                    action = 1;
                    break;
                // 456 gives 3 here while 451 to 455 give 1. For example, apiType 0 with 455
                // returns 1, and apiType 0 with 456 returns 3.
                case 456: case 457: case 458: case 459: case 460: case 461:
                case 462: case 463: case 464: case 465: case 466:
                case 500:
                    action = 3;
                    break;
                // This is the reverse of every other group: a code not listed above, such as 401
                // or 0, ends the app. For example, apiType 69 with errorType 401 sets appEnd and
                // returns 4.
                default:
                    e_.appEnd = true;
                    action = 4;
                    break;
                }
                break;
            }

            // Every branch above sets action, so 0 is not expected here.
            Sys.Assert( action != 0, "errorAction error" );

            // At this point action is 1 to 4, because every inner switch has a default that
            // assigns it.
            return( action );
        }

        /// <summary>
        /// errorAction の戻り値（ConstManager.kErrorAction*）
        /// </summary>
        public static class eErrorAction
        {
            /// <summary>
            /// These take their values from ConstManager, so a change there changes them too.
            /// errorAction returns the literals 1 to 4 rather than these names.
            /// </summary>
            public const int kAbort = ConstManager.kErrorActionTitleReturn;
            public const int kRetry = ConstManager.kErrorActionReconnection;
            public const int kContinue = ConstManager.kErrorActionEtc;
        }

        /// <summary>
        /// ErrorObject.errorType と比べるエラー。NoError はエラーを持たない ErrorObject の 0、ほかはサーバーの
        /// ステータスコード。
        /// </summary>
        public static class errorList
        {
            /// <summary>
            /// errorType 0 is not listed in any inner switch. With apiType 1 it takes the default
            /// and returns 1, but with apiType 0 or 69 it returns 4 and sets appEnd.
            /// </summary>
            public const int NoError = 0;
            public const int UserTakeOverError_04 = ConstManager.kNetworkStatusCode551;
            public const int ApiErrorVersion = ConstManager.kNetworkStatusCode461;
        }
    }
}
