#!/usr/bin/python3
# Makes the content of the stand-in distribution server in ROOT/RELEASE (with SP/ and BT/, an .md5 beside
# each file) and a sample Windows XP Professional i386 folder in ROOT/i386. Usage: content.py ROOT
import hashlib, os, shutil, subprocess, sys, tempfile

root = os.path.abspath(sys.argv[1])
release = os.path.join(root, 'RELEASE')


def write(path, text):
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, 'wb' if isinstance(text, bytes) else 'w') as f:
        f.write(text)


def archive(path, files):
    # a 7z archive holding files {name: text}
    with tempfile.TemporaryDirectory() as tree:
        for name, text in files.items():
            write(os.path.join(tree, name), text)
        subprocess.check_call(['7za', 'a', '-y', '-bd', os.path.abspath(path)] + sorted(os.listdir(tree)), cwd=tree, stdout=subprocess.DEVNULL)


shutil.rmtree(root, ignore_errors=True)
os.makedirs(os.path.join(release, 'SP'))
os.makedirs(os.path.join(release, 'BT'))
write(os.path.join(release, 'winnt.sif'), '[Data]\nAutoPartition=1\nMsDosInitiated="0"\nUnattendedInstall="Yes"\n\n'
      '[Unattended]\nUnattendMode=FullUnattended\nOemSkipEula=Yes\nOemPreinstall=Yes\nTargetPath=\\WINDOWS\n')
archive(os.path.join(release, 'oem.7z'), {'$OEM$/Apps.ini': '[Apps]\n', '$OEM$/FirstLogon.ini': '[FirstLogon]\n',
                                          '$OEM$/Second.ini': '[Second]\n', '$OEM$/$1/Drivers/Drivers.txt': 'Drivers\n'})
with open(os.path.join(release, 'isolinux.bin'), 'wb') as f:
    f.write(bytes(2048))
for name in ['sources_apps.7z', 'sources_drivers.7z', 'sources_patchs.en.7z', 'sources_patchs.fr.7z']:
    archive(os.path.join(release, name), {name + '.txt': name * 100})
# one large source, so that the ISO weighs over 1 Mo
archive(os.path.join(release, 'sources_large.7z'), {'large.bin': os.urandom(1536 * 1024)})
archive(os.path.join(release, 'SP', 'windowsxp-kb835935-sp2-enu.exe'), {
    'i386/sp2.cab': 'sp2', 'i386/kernel32.dl_': 'kernel32 sp2', 'i386/new/netfx.dl_': 'new',
    'i386/update/sp2.cat': 'cat', 'i386/update/update.exe': 'update',
    'i386/asms/6000/msft.man': 'asms', 'i386/compdata/compdata.inf': 'compdata', 'i386/lang/lang.inf': 'lang',
    'i386/system32/smss.exe': 'smss sp2', 'i386/uniproc/ntdll.dll': 'ntdll sp2',
    'i386/ip/TXTSETUP.SIF': '[Strings]\nwks_id = "Windows XP Professional CD"\n', 'i386/ip/prosetup.dl_': 'pro',
    'i386/ic/TXTSETUP.SIF': '[Strings]\nwks_id = "Windows XP Home Edition CD"\n', 'i386/ic/homesetup.dl_': 'home'})
archive(os.path.join(release, 'BT', 'XP-PRO-EN-SP2.7z'), {
    'XP-PRO-EN-SP2/BOOTSECT.DAT': 'bootsect', 'XP-PRO-EN-SP2/NTDETECT.COM': 'ntdetect', 'XP-PRO-EN-SP2/system32/setupreg.hiv': 'hiv',
    'size.sif': '[Data]\nSize = 522518528\n'})
write(os.path.join(release, 'BT', 'kdcom.dll'), 'kdcom')
for folder, subfolders, files in os.walk(release):
    for name in files:
        with open(os.path.join(folder, name), 'rb') as f:
            write(os.path.join(folder, name + '.md5'), '%s  %s\n' % (hashlib.md5(f.read()).hexdigest(), name))

i386 = os.path.join(root, 'i386')
write(os.path.join(i386, 'TXTSETUP.SIF'), '[SourceDisksFiles]\nmfc42enu.dll = 1,,,,,,,2,0,0,mfc42loc.dll\n\n'
      '[Strings]\nwks_id = "Windows XP Professional CD"\n')
for name in ['ARIAL.TTF', 'ATAPI.SYS', 'CALC.EXE', 'CMD.EXE', 'COUR.TTF', 'DRIVER.CAB', 'HIMEM.SYS', 'NET.EXE', 'NTLDR',
             'NTOSKRNL.EXE', 'WINHELP.HLP', 'setupldr.bin', 'hpt3xx.sy_']:
    write(os.path.join(i386, name), name)
for n in range(4000):
    write(os.path.join(i386, 'F%04d.DL_' % n), str(n))
for name in ['system32/smss.exe', 'asms/6000/msft.man', 'lang/lang.inf', 'uniproc/ntdll.dll']:
    write(os.path.join(i386, name), name)
