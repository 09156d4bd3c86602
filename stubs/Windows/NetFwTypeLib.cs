// Stand-in for the Windows Firewall COM type library (FirewallAPI.dll): the interface type the dashboard names.
namespace NetFwTypeLib
{
    public interface INetFwMgr { }
}
