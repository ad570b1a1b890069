// Starts the app on a console-driven phone that reads typed commands.
PhoneStandIn.Phone.RunConsole(Pinocchio.MauiProgram.CreateMauiApp);
