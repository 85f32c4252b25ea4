/*
 * A console tool that shows or changes the activation configuration through GaldelioRegistry and
 * ActiveStatus, then restarts the NorviLioSVC service through ServiceControl. Main first requires
 * IsDORSALIOSystem and then picks a path by argument count: three or five arguments for SetConfig,
 * one for GetConfig. SetConfig reads the mode and host in either switch order, refuses a mode
 * change on an activated system, and checks the OS build for vdi and batch. It then writes the
 * intranet server, the keyholder id and the SKU id, and writes the mode last; after a Y/N prompt
 * it restarts the service. GetConfig reads the stored mode code and prints the server and edition
 * stored for that mode.
 */
using System;
using Galdelio.Activation.Client;
namespace PelmeVo
{
    class Program
    {
        /// <summary>
        /// This prints the command syntax. Each ResetColor keeps the next colored token from
        /// carrying over the previous color.
        /// </summary>
        static void ShowUsage()
        {
            // Main's last error path sets red before calling this method, so this first reset
            // keeps the usage text in the default color and leaves only the error line red.
            Console.ResetColor();
            Console.WriteLine("Usage:");
            Console.Write("    PelmeVo.exe ");
            Console.ForegroundColor = ConsoleColor.Red;
            Console.Write("Command ");
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.Write("-item ");
            Console.ResetColor();
            Console.ForegroundColor = ConsoleColor.Blue;
            Console.WriteLine("[value]");
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("\nSetConfig");
            Console.ResetColor();
            Console.WriteLine("\tSetting the activation.");
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("    -mode {normal|vdi|batch}");
            Console.ResetColor();
            Console.WriteLine("\tSelect the activation mode.");
            Console.ForegroundColor = ConsoleColor.Blue;
            Console.WriteLine("        normal");
            Console.ResetColor();
            Console.WriteLine("\t\tSpecify the activation mode for online activation and offline activation.");
            Console.ForegroundColor = ConsoleColor.Blue;
            Console.WriteLine("        vdi");
            Console.ResetColor();
            Console.WriteLine("\t\tSpecify the activation mode for VDI environment.");
            Console.ForegroundColor = ConsoleColor.Blue;
            Console.WriteLine("        batch");
            Console.ResetColor();
            Console.WriteLine("\t\tSpecify the activation mode for BATCH environment.");
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("    -host {URL}");
            Console.ResetColor();
            Console.WriteLine("\t\tSpecify the host of activation server.");
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("\nGetConfig");
            Console.ResetColor();
            Console.WriteLine("    Display activation configurations.");
        }

        /// <summary>
        /// Accepted forms are "SetConfig -mode M", "SetConfig -mode M -host U", "SetConfig -host U
        /// -mode M" and "GetConfig". Command and switch names are compared case-insensitively. Any
        /// other argument count or command falls through to the error at the end.
        /// </summary>
        static void Main(string[] args)
        {
            // 验证是否在CMGE系统
            if (!GaldelioRegistry.IsDORSALIOSystem())
            {
                // The tool stops here before any argument is read, so GetConfig and bare usage are
                // unavailable on other systems too.
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("Error: This tool can only be run with administrator privileges on the DORSALIO system.\n");
                Console.ResetColor();
                return;
            }

            // 验证参数的数量
            if (args.Length == 3 || args.Length == 5)
            {
                // 设置系统的激活配置
                if (args[0].ToLower().Equals("setconfig"))
                {
                    // 激活模式
                    string strMode;
                    // The host is used only in the vdi and batch branch below, so a host given
                    // with normal mode is parsed but never written.
                    string strUrl = "";
                    // This maps the mode text to the stored mode code: normal is 0, vdi is 1 and
                    // batch is 2.
                    uint uMode = uint.MaxValue;

                    // Holds the status code of each GaldelioRegistry setter in turn; 0 means
                    // success, and any other value is printed in that step's error line.
                    uint dwResult = 0;

                    // 激活模式
                    if ((args[1].ToLower().Equals("-mode") && (args.Length == 5 ? args[3].ToLower().Equals("-host") : true)))
                    {
                        // The mode is lower-cased, so "VDI" and "vdi" match alike; the ToUpper
                        // calls further down print it back as VDI.
                        strMode = args[2].ToLower();
                        if (args.Length == 5)
                        {
                            // The host is lower-cased before it is stored, so a URL path that
                            // depends on case does not keep its original case.
                            strUrl = args[4].ToLower();
                        }

                        // An unknown mode shows only the usage text, with no error line, and
                        // stores nothing.
                        if (!strMode.Equals("normal") && !strMode.Equals("vdi") && !strMode.Equals("batch"))
                        {
                            ShowUsage();
                            return;
                        }

                        // Only normal may be given without a host. Vdi or batch with three
                        // arguments shows usage.
                        if (!strMode.Equals("normal") && args.Length != 5)
                        {
                            ShowUsage();
                            return;
                        }
                    }
                    else if(args.Length == 5 && args[3].ToLower().Equals("-mode") && args[1].ToLower().Equals("-host"))
                    {
                        // "SetConfig -host h -mode batch" ends with the same strMode and strUrl as
                        // the other switch order. This order always carries a host, so it needs no
                        // check for vdi or batch without one.
                        strMode = args[4].ToLower();
                        strUrl = args[2].ToLower();
                        if (!strMode.Equals("normal") && !strMode.Equals("vdi") && !strMode.Equals("batch"))
                        {
                            ShowUsage();
                            return;
                        }
                    }
                    else
                    {
                        // Reached when the first switch is neither -mode nor a valid -host pair,
                        // for example "SetConfig -host h" with three arguments.
                        ShowUsage();
                        return;
                    }

                    // 验证模式
                    if (strMode.Equals("normal"))
                    {
                        // The parsing above leaves only normal, vdi or batch, so the final else
                        // can only be batch, and the initial uint.MaxValue never survives to the
                        // writes below.
                        uMode = 0;
                    }
                    else if (strMode.Equals("vdi"))
                    {
                        uMode = 1;
                    }
                    else
                    {
                        uMode = 2;
                    }

                    // 是否已经激活
                    if (ActiveStatus.IsSystemActived())
                    {
                        // 在Online或者VDI激活的情况下，可以切换状态
                        if (GaldelioRegistry.GetActiveMode() == 3 || GaldelioRegistry.GetActiveMode() != uMode)
                        {
                            // Once the system is activated, the only allowed call re-applies the
                            // mode already stored; any other target mode, or a stored mode of 3
                            // (shown as OEM by GetConfig), ends here without changing anything.
                            Console.ForegroundColor = ConsoleColor.Red;
                            // When the system is not activated this whole check is skipped, so any
                            // of the three modes can be set.
                            Console.WriteLine("Error: The system has been activated, NOT SUPPORTED activate again.\n");
                            Console.ResetColor();
                            return;
                        }
                    }

                    // VDI激活控制
                    if (1 == uMode || 2 == uMode)
                    {
                        // 判断操作系统是否已经足够
                        uint[] arOsVersion = ActiveStatus.GetOsVersion();
                        // Vdi and batch need at least three version parts, because index 2 is read
                        // as the build number below.
                        if (null == arOsVersion || arOsVersion.Length < 3)
                        {
                            // An empty or short version array is refused here, before index 2 is
                            // read.
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Error: The system is not supported.\n");
                            Console.ResetColor();
                            return;
                        }
                        else if(arOsVersion[0] < 10 || 
                            (arOsVersion[0] == 10 && arOsVersion[2] < 17763))
                        {
                            // Worked cases: 10.0.17763 passes because the build equals the limit;
                            // 10.0.17134 fails on its build; 6.3.9600 fails on the major part; a
                            // major part above 10 passes whatever its build is.
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Error: The system is not supported.\n");
                            Console.ResetColor();
                            return;
                        }
                        // 设置激活服务器
                        dwResult = GaldelioRegistry.SetIntranetActivationServer(strUrl);
                        // The server is written before the SKU id and the mode. If a later step
                        // fails, the earlier writes stay, for example a new server with the old
                        // mode still stored.
                        if (0 == dwResult)
                        {
                            // 清除KeyHolder设置值
                            GaldelioRegistry.SetKeyholderId("00000000-0000-0000-0000-000000000000");
                            Console.ForegroundColor = ConsoleColor.Green;
                            // strUrl is printed as stored, already lower-cased, and is empty only
                            // if the five-argument form passed an empty host.
                            Console.WriteLine("Success: The host of " + strMode.ToUpper() + " activation server is set to '" + strUrl + "'.\n");
                            Console.ResetColor();
                        }
                        else
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Error: Failed to set the host of " + strMode.ToUpper() + " activation server (" + dwResult.ToString() + ").\n");
                            Console.ResetColor();
                            return;
                        }

                        // 设置VDI激活服务器键控
                        dwResult = GaldelioRegistry.SetIntranetActivationSkuId(strMode.ToUpper());
                        // The SKU id stored is the upper-cased mode, "VDI" or "BATCH"; GetConfig
                        // later reads it back as the keyholder edition for both modes.
                        if (0 != dwResult)
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Error: Failed to set the keyholder edition for activation (" + dwResult.ToString() + ").\n");
                            Console.ResetColor();
                            return;
                        }
                    }

                    // 设置激活配置
                    dwResult = GaldelioRegistry.SetActiveMode(uMode);
                    // The mode is the last value written, so a failure at any earlier vdi or batch
                    // step returns with the old mode still stored.
                    if (0 == dwResult)
                    {
                        //写入1970/1/1 11:11:11明确表示允许激活
                        if (1 == uMode || 2 == uMode)
                        {
                            // This is skipped for normal mode, so a last-activation time already
                            // stored stays in place.
                            GaldelioRegistry.SetLastActiveTime("1970/1/1 11:11:11", false);
                        }

                        Console.ForegroundColor = ConsoleColor.Green;
                        // This first success line reports the saved configuration; the same text
                        // is printed again after the service restart.
                        Console.Write("Success: The activation is set to " + strMode.ToUpper() + " environment.\n");
                        Console.ResetColor();
                    }
                    else
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.WriteLine("Error: Failed to set the activation mode (" + dwResult.ToString() + ").\n");
                        Console.ResetColor();
                        return;
                    }

                    // All settings are already saved before this prompt. Answering "n" stops only
                    // the service restart and keeps the new configuration.
                    while (true)
                    {
                        // The prompt repeats until the answer is y or n in either case; input is
                        // not trimmed, so " y" counts as invalid and asks again.
                        Console.Write("This operation will trigger " + strMode.ToUpper() + " activation immediately. Continue(Y/N)? ");
                        // ReadLine returns null when input ends, for example when stdin is
                        // redirected from an empty file. ToLower on null then throws.
                        String strConfirm = Console.ReadLine();
                        if (strConfirm.ToLower() == "y")
                        {
                            break;
                        }
                        else if (strConfirm.ToLower() == "n")
                        {
                            Console.ForegroundColor = ConsoleColor.Yellow;
                            Console.WriteLine("Warning: The operation exited.\n");
                            Console.ResetColor();
                            return;
                        }
                        else
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Error: Invalid input.");
                            Console.ResetColor();
                        }
                    }
                    // 进行激活操作
                    ServiceControl.RestartService("NorviLioSVC");
                    // RestartService catches exceptions and logs them to the event log, and sc.exe
                    // exit codes are not checked, so this line prints even when the restart did
                    // not succeed.
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine("Success: The activation is set to " + strMode.ToUpper() + " environment.\n");
                    Console.ResetColor();
                    return;
                }
            }
            else if (args.Length == 1)
            {
                // 显示系统的激活配置
                if (args[0].ToLower().Equals("getconfig"))
                {
                    // The returned code follows the SetConfig mapping, plus 3 for OEM. Any other
                    // value is reported as unknown.
                    uint u = GaldelioRegistry.GetActiveMode();
                    // Each known mode prints the same header and mode line; only modes 0 to 2 go
                    // on to print a server and an edition.
                    if (0 == u)
                    {
                        Console.ForegroundColor = ConsoleColor.Green;
                        Console.WriteLine("Current Activation Configurations:");
                        Console.ResetColor();

                        // 获取普通模式的激活服务器
                        Console.WriteLine("Activation Mode:   Normal");

                        // 激活服务器
                        string strRs = GaldelioRegistry.GetActivationServer();
                        // A missing or empty value is treated as a read failure and stops output
                        // after the mode line.
                        if (null == strRs || strRs.Length == 0)
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Error: Get activation server address failed.\n");
                            Console.ResetColor();
                            return;
                        }
                        // The server is shown lower-cased and the edition upper-cased, whatever
                        // case they were stored in.
                        Console.WriteLine("Activation Server: " + strRs.ToLower());

                        // Normal mode reads the online SKU id, while vdi and batch both read the
                        // intranet server and SKU id that SetConfig writes.
                        string strEdition = GaldelioRegistry.GetOnlineActivationSkuId();
                        if (null == strEdition || strEdition.Length == 0)
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Error: Get keyholder edition failed.\n");
                            Console.ResetColor();
                            return;
                        }
                        Console.WriteLine("Keyholder Edition: " + strEdition.ToUpper());
                    }
                    else if (1 == u)
                    {
                        Console.ForegroundColor = ConsoleColor.Green;
                        Console.WriteLine("Current Activation Configurations:");
                        Console.ResetColor();

                        // 获取VDI模式的激活服务器
                        Console.WriteLine("Activation Mode:   VDI");

                        // 激活服务器
                        string strRs = GaldelioRegistry.GetIntranetActivationServer();
                        if (null == strRs || strRs.Length == 0)
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Error: Get activation server address failed.\n");
                            Console.ResetColor();
                            return;
                        }
                        Console.WriteLine("Activation Server: " + strRs.ToLower());

                        string strEdition = GaldelioRegistry.GetIntranetActivationSkuId();
                        if (null == strEdition || strEdition.Length == 0)
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Error: Get keyholder edition failed.\n");
                            Console.ResetColor();
                            return;
                        }
                        Console.WriteLine("Keyholder Edition: " + strEdition.ToUpper());
                    }
                    else if (2 == u)
                    {
                        Console.ForegroundColor = ConsoleColor.Green;
                        Console.WriteLine("Current Activation Configurations:");
                        Console.ResetColor();

                        // Batch reads the same intranet values as vdi, so the two outputs differ
                        // only in this line and in the stored edition text.
                        Console.WriteLine("Activation Mode:   BATCH");

                        // 激活服务器
                        string strRs = GaldelioRegistry.GetIntranetActivationServer();
                        if (null == strRs || strRs.Length == 0)
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Error: Get activation server address failed.\n");
                            Console.ResetColor();
                            return;
                        }
                        Console.WriteLine("Activation Server: " + strRs.ToLower());

                        string strEdition = GaldelioRegistry.GetIntranetActivationSkuId();
                        if (null == strEdition || strEdition.Length == 0)
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Error: Get keyholder edition failed.\n");
                            Console.ResetColor();
                            return;
                        }
                        Console.WriteLine("Keyholder Edition: " + strEdition.ToUpper());
                    }
                    else if (3 == u)
                    {
                        Console.ForegroundColor = ConsoleColor.Green;
                        Console.WriteLine("Current Activation Configurations:");
                        Console.ResetColor();

                        // The OEM mode has no server or edition shown.
                        Console.WriteLine("Activation Mode:   OEM");
                    }
                    else
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        // Any code outside 0 to 3, for example 7, prints "Unknown activation mode
                        // (7)" without the header.
                        Console.WriteLine("Error: Unknown activation mode (" + u.ToString() + ").\n");
                        Console.ResetColor();
                    }
                    // Every GetConfig run returns here, so the "Unexpected parameter" error below
                    // is never shown after it.
                    return ;
                }
            }
            // A known command with the wrong argument count, or an unmatched SetConfig switch
            // order, reaches this point.
            Console.ForegroundColor = ConsoleColor.Red;
            // An unknown first argument also ends here, for example "Foo a b" or a single argument
            // other than getconfig. Mode or switch errors inside SetConfig return earlier through
            // ShowUsage without this line.
            Console.WriteLine("Error: Unexpected parameter.\n");
            ShowUsage();
            Console.ResetColor();
        }
    }
}
