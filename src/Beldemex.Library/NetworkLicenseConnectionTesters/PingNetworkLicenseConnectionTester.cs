/*
 * Checks whether a TCP connection to the given host and port can be opened, reporting Success if
 * it connects and ConnectionError otherwise.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;


namespace Beldemex.Library.NetworkLicenseConnectionTesters {
	public class PingNetworkLicenseConnectionTester : INetworkLicenseConnectionTester {
		public async Task<LicenseTestResult> TestConnection(string host, string port) {
			LicenseTestResult licenseResult = LicenseTestResult.ConnectionError;

			
			int parsedPort;
			// A port that does not parse as an integer skips the attempt and leaves the result at
			// ConnectionError; any exception from Connect gives the same result.
			if( int.TryParse( port, out parsedPort ) ) {
				Socket networkSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			
				try {	
					await Task.Run(() => networkSocket.Connect(host, parsedPort));
					licenseResult = LicenseTestResult.Success;
				}
				catch(Exception) {
					licenseResult = LicenseTestResult.ConnectionError;
				}
			}

			return licenseResult;
		}
	}
}
