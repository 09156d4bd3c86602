/*
 * Declares a business class with an IPTV user authentication method taking account type, account,
 * password and IP.
 */
namespace Business
{
    public class IPTVBusiness
    {
        public IPTVBusiness()
        { 
        }

        public void IPTVUserAuth(string AccountType, string UserAccount, string Password, string IPAddress)
        {


        }
        

    }
}
