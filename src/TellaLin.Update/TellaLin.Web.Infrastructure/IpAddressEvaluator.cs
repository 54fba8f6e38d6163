/*
 * Classifies IP addresses as private-network or same-subnet-as-this-host, and extracts the client
 * address of an HTTP request. At type initialization it takes this machine's first IPv4 address
 * from DNS and looks up that address's subnet mask on the network interfaces. It ANDs the two into
 * LOCAL_NETWORK, which IsLocalAddressWithinHost compares against. IsLocalNetworkAddress instead
 * checks a fixed list of private, link-local and loopback ranges, while GetXForwardedFor and
 * GetRemoteIpAddress read server variables and parse the first address found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using PrilaVia.Utils.IoC;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace TellaLin.Web.Infrastructure
{
    public static class IpAddressEvaluator
    {
        /// <summary>
        /// Static fields initialize in declaration order, so these three must stay in this
        /// sequence. If any of them throws, the type fails to initialize and every member throws
        /// TypeInitializationException.
        /// </summary>
        static readonly IPAddress LOCAL_IP_ADDRESS = GetLocalIpAddress();
        static readonly IPAddress LOCAL_IP_SUBNET = GetSubnetMask(LOCAL_IP_ADDRESS);
        static readonly IPAddress LOCAL_IP_NETWORK = GetNetworkAddress(LOCAL_IP_ADDRESS, LOCAL_IP_SUBNET);

        static readonly System.Net.IPNetwork LOCAL_NETWORK = System.Net.IPNetwork.Parse(LOCAL_IP_NETWORK, LOCAL_IP_SUBNET);

        static readonly List<System.Net.IPNetwork> localNetworks = new List<System.Net.IPNetwork>
        {
            IPNetwork.Parse("fd00::/8"), // private address in past
            IPNetwork.Parse("192.168.0.0/16"),    // Class C private address space
            IPNetwork.Parse("172.16.0.0/12"),     // Class B private address space (RFC-1918)
            IPNetwork.Parse("10.0.0.0/8"),        // Class A private address space
            IPNetwork.Parse("fe80::/10"),         // IPv6 link local

            // reserved by zeroconf
            IPNetwork.Parse("169.254.0.0/16"),

            IPNetwork.Parse("::1")
        };

        public static IPAddress GetSubnetMask(this IPAddress address)
        {
            // Only IPv4 unicast entries are compared, so an IPv6 argument never matches and always
            // ends in the ArgumentException below.
            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (var unicastIpAddressInformation in adapter.GetIPProperties().UnicastAddresses)
                {
                    if (unicastIpAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (address.Equals(unicastIpAddressInformation.Address))
                        {
                            return unicastIpAddressInformation.IPv4Mask;
                        }
                    }
                }
            }
            throw new ArgumentException(string.Format("Can't find subnetmask for IP address '{0}'", address));
        }

        public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnetMask)
        {
            // Byte-wise AND of address and mask; an IPv4 address with an IPv6-length mask, 4
            // versus 16 bytes, is rejected.
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));
            }
            return new IPAddress(broadcastAddress);
        }


        public static IPAddress GetLocalIpAddress()
        {
            // Takes the first IPv4 entry in the host entry's order and skips IPv6 entries.
            foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip;
                }
            }
            throw new Exception("No network adapters with an IPv4 address in the system!");
        }

        /// <summary>
        /// http://en.wikipedia.org/wiki/Private_network
        /// </summary>
        public static bool IsLocalNetworkAddress(this IPAddress address)
        {
            if (address == null)
            {
                return false;
            }

            IoC.TechLogService.LogMethodInvocation(typeof(IpAddressEvaluator), "IsLocalNetworkAddress", address);

            return localNetworks.Any(network => network.Contains(address));
        }

        /// <summary>
        /// https://stackoverflow.com/questions/1409608/ipaddress-getaddressbytes-breaks-dns-lookup/1409868#1409868
        /// </summary>
        public static bool IsLocalAddressWithinHost(this IPAddress address)
        {
            // Logged before the null check, so null calls are still recorded.
            IoC.TechLogService.LogMethodInvocation(typeof(IpAddressEvaluator), "IsLocalAddressWithinHost");

            if (address == null)
            {
                return false;
            }


            try
            {
                switch (address.AddressFamily)
                {
                    case AddressFamily.InterNetwork:

                        // An IPv4 address counts only when it lies in this machine's own subnet,
                        // not in any other private range.
                        if (IpAddressEvaluator.LOCAL_NETWORK.Contains(address))
                        {
                            IoC.TechLogService.LogFieldContent(typeof(IpAddressEvaluator), "IsLocalAddress", "true");
                            return true;
                        }
                        break;

                    case AddressFamily.InterNetworkV6:
                        // IPv6 addresses go through a reverse DNS lookup, and a lookup failure
                        // raises SocketException, which is logged below as a warning.
                        IPHostEntry hostEntry = Dns.GetHostEntry(address);
                        // With several addresses for the host, its first IPv4 address decides
                        // through the same subnet test.
                        if (hostEntry.AddressList.Length > 1)
                        {
                            var ip4Address = hostEntry.AddressList.FirstOrDefault(h => h.AddressFamily == AddressFamily.InterNetwork);

                            if (ip4Address != null && IpAddressEvaluator.LOCAL_NETWORK.Contains(ip4Address))
                            {
                                IoC.TechLogService.LogFieldContent(typeof(IpAddressEvaluator), "IsLocalAddress", "true");
                                return true;
                            }
                        }
                        else if (hostEntry.AddressList.Length == 1)
                        {
                            // works in the most cases; if the client is within host, there is no network => link local ip address is used
                            if (hostEntry.AddressList[0].IsIPv6LinkLocal)
                            {
                                IoC.TechLogService.LogFieldContent(typeof(IpAddressEvaluator), "IsLocalAddress", "true");
                                return true;
                            }
                        }
                        break;
                }

            }
            catch (SocketException e)
            {
                IoC.TechLogService.LogWarning(typeof(IpAddressEvaluator), e.Message);
            }
            catch (Exception e)
            {
                IoC.TechLogService.LogException(typeof(IpAddressEvaluator), e);
            }

            IoC.TechLogService.LogFieldContent(typeof(IpAddressEvaluator), "IsLocalAddress", "false");
            return false;
        }

        public static IPAddress GetXForwardedFor(this HttpContextBase context)
        {
            // A null context falls back to the current request.
            context = context ?? new HttpContextWrapper(HttpContext.Current);

            string ipAddress = context.Request.ServerVariables.AllKeys.Contains("HTTP_X_FORWARDED_FOR") ? context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] : null;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return null;
            }

            try
            {
                if (ipAddress.Contains(","))
                {
                    ipAddress = ipAddress.Split(',').First().Trim();
                }

                // An unparsable value is logged and yields null rather than an exception.
                var result = IPAddress.Parse(ipAddress);
                return result;
            }
            catch (Exception e)
            {
                IoC.TechLogService.LogException(typeof(IpAddressEvaluator), e);
            }

            return null;
        }

        /// <summary>
        /// Same parsing as GetXForwardedFor, but falls back to REMOTE_ADDR when the forwarding
        /// header is missing or empty. It is not an extension method, so it is called on
        /// IpAddressEvaluator directly.
        /// </summary>
        public static IPAddress GetRemoteIpAddress(HttpContextBase context = null)
        {
            context = context ?? new HttpContextWrapper(HttpContext.Current);

            // X_Forwarded_For - Web Proxy
            string ipAddress = context.Request.ServerVariables.AllKeys.Contains("HTTP_X_FORWARDED_FOR") ? context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] : null;
            if (string.IsNullOrEmpty(ipAddress))
            {
                ipAddress = context.Request.ServerVariables.AllKeys.Contains("REMOTE_ADDR") ? context.Request.ServerVariables["REMOTE_ADDR"] : null;
            }

            try
            {
                if (!string.IsNullOrEmpty(ipAddress))
                {
                    if (ipAddress.Contains(","))
                    {
                        ipAddress = ipAddress.Split(',').First().Trim();
                    }

                    var result = IPAddress.Parse(ipAddress);
                    return result;
                }
            }
            catch (Exception e)
            {
                // Returns null when neither variable is present or the value cannot be parsed.
                IoC.TechLogService.LogException(typeof(IpAddressEvaluator), e);
            }

            return null;
        }
    }
}
