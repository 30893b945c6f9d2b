"?WSLGetAddress@@YA?AW4WSL_STATUS@@PB_WHW4AddressType@@PAPA_W@Z" = WSLGetAddress;
"?WSLGetCertificate@@YA?AW4WSL_STATUS@@PB_WPAPA_W@Z" = WSLGetCertificate;
"?WSLGetServerInfo@@YA?AW4WSL_STATUS@@PB_WPAPAUServerInfo@@@Z" = WSLGetServerInfo;
"?WSLGetServiceAddedCapability@@YA?AW4WSL_STATUS@@PB_WPAPB_W@Z" = WSLGetServiceAddedCapability;
"?WSL_Construct@@YAPAVWSLServiceClient@@PB_W000@Z" = WSL_Construct;
"?WSL_Destruct@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@@Z" = WSL_Destruct;
"?WSLGetAuthUserPrivilege@@YA?AW4WSL_STATUS@@PAVWSLServiceClient@@PAPAUServerInfo@@@Z" = WSLGetAuthUserPrivilege;
