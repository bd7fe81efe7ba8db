namespace BELVOLIA
{
	using ObmeRia.Model;
	using System.Windows.Threading;
	using System.Windows.Shell;
	using System.Windows;
	using System.Windows.Controls;



    
}
